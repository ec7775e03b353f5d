/*
 * Shows a floating prefabHealthbar instance over a living zombie's hit part whenever the hit is on
 * any part other than HEAD. OnZombieHit filters the hit, and GetNextHealthbar hands out an
 * inactive instance or creates one under HUDRoot.go. SetTarget pins the instance to the hit
 * transform with the 2D UI camera, and a coroutine deactivates it after three seconds, freeing it
 * for reuse. ShowZombieHealth is a separate, unpooled path that builds a fresh instance each time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace Cynora.ProjectZ
{
    public class UIHUDScreenZombieHealthController : MonoBehaviour
    {
        public GameObject prefabHealthbar;

        private const string LAYER_2D_UI_NAME = "2D UI";

        private Camera camera2D;

        /// <summary>
        /// An entry is free exactly when its GameObject is inactive; the list only grows.
        /// </summary>
        private List<GameObject> HealthbarList = new List<GameObject>();

        private void Start()
        {
            Messenger.AddListener<Mission>("MissionStarted", OnMissionStart);
            Messenger.AddListener<Transform, float, ZombiePart>("OnZombieHit", OnZombieHit);
        }

        private void Init()
        {
            camera2D = GameObject.FindGameObjectWithTag(Tags.UICamera2D).GetComponent<Camera>();
        }

        private void ShowHealthbar(Transform target)
        {
            GameObject healthbar = GetNextHealthbar();
            SetTarget(healthbar, target);

            StartCoroutine(DisableHealthbar(healthbar));
        }

        private void SetTarget(GameObject follower, Transform target)
        {
            UIFollowTarget followTarget = follower.GetComponent<UIFollowTarget>();
            followTarget.target = target;
            followTarget.uiCamera = camera2D;
        }

        private GameObject GetNextHealthbar()
        {
            foreach (GameObject healthbar in HealthbarList)
            {
                if (healthbar.activeSelf)
                    continue;

                healthbar.SetActive(true); // must set active so that later call to GetComponentInChildren will not return null
                return healthbar;
            }

            // if no inactive found, create a new one - must use NGUI's AddChild to get correct scale
            GameObject go = NGUITools.AddChild(HUDRoot.go, prefabHealthbar);
            go.layer = LayerMask.NameToLayer(LAYER_2D_UI_NAME);
            HealthbarList.Add(go);
            // Unlike ShowZombieHealth, pooled instances get no HUDHealth.Add call here.
            go.AddComponent<UIFollowTarget>();
            return go;
        }

        /// <summary>
        /// Each call creates a new instance and fills its HUDHealth with the given maximum and
        /// current health. It destroys the GameObject holding HUDHealth two seconds later, and the
        /// instance is never added to HealthbarList.
        /// </summary>
        private void ShowZombieHealth(Transform target, float maxHealth, float currentHealth)
        {
            GameObject go = NGUITools.AddChild(HUDRoot.go, prefabHealthbar);
            go.layer = LayerMask.NameToLayer(LAYER_2D_UI_NAME); // must set after calling AddChild to get proper layer
            HUDHealth hudHealth = go.GetComponentInChildren<HUDHealth>();
            UIFollowTarget followTarget = go.AddComponent<UIFollowTarget>();
            followTarget.target = target;
            followTarget.uiCamera = camera2D;
            hudHealth.Add(maxHealth, currentHealth, 1f);
            Destroy(hudHealth.gameObject, 2f);
        }

        private IEnumerator DisableHealthbar(GameObject healthbar)
        {
            yield return new WaitForSeconds(3f);
            healthbar.SetActive(false);
        }

        private void OnMissionStart(Mission mission)
        {
            Init();
        }

        private void OnZombieHit(Transform transform, float health, ZombiePart zombiePart)
        {
            // Only hits on a living zombie's non-HEAD parts show a bar; the parent of the hit
            // transform must carry ZombieLegacyController.
            if (transform.parent.gameObject.GetComponent<ZombieLegacyController>().Alive &&
                zombiePart != ZombiePart.Head)
            {
                ShowHealthbar(transform);
            }
        }
    }
}
