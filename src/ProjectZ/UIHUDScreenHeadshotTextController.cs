/*
 * Shows a floating "HEADSHOT" label over a zombie's head whenever a living zombie is hit there.
 * OnZombieHit filters the hit, GetNextHeadshotText hands out a pooled label, and SetTarget pins it
 * to the hit transform with the 2D UI camera. A coroutine deactivates the label three seconds
 * later, and that deactivation is what returns it to the pool. HeadshotTextList therefore only
 * grows to the largest number of labels shown at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace Cynora.ProjectZ
{
    public class UIHUDScreenHeadshotTextController : MonoBehaviour
    {
        public GameObject prefabHeadshotText;

        private const string LAYER_2D_UI_NAME = "2D UI";
        private const string HEADSHOT_TEXT = "HEADSHOT";

        private Camera camera2D;

        /// <summary>
        /// An entry is free to reuse exactly when its GameObject is inactive.
        /// </summary>
        private List<GameObject> HeadshotTextList = new List<GameObject>();

        private void Start()
        {
            Messenger.AddListener<Mission>("MissionStarted", OnMissionStart);
            Messenger.AddListener<Transform, float, ZombiePart>("OnZombieHit", OnZombieHit);
        }

        private void Init()
        {
            camera2D = GameObject.FindGameObjectWithTag(Tags.UICamera2D).GetComponent<Camera>();
        }

        private void ShowHeadShotText(Transform target)
        {
            GameObject headshotText = GetNextHeadshotText();
            SetTarget(headshotText, target);
            headshotText.GetComponentInChildren<HUDText>().Add(HEADSHOT_TEXT, Color.cyan, 1f, 10);

            StartCoroutine(DisableHeadshotText(headshotText));
        }

        private void SetTarget(GameObject follower, Transform target)
        {
            UIFollowTarget followTarget = follower.GetComponent<UIFollowTarget>();
            followTarget.target = target;
            followTarget.uiCamera = camera2D;
        }

        /// <summary>
        /// Example: with two labels still visible and none inactive, a third is created and added;
        /// once all three time out, later hits reuse them in list order.
        /// </summary>
        private GameObject GetNextHeadshotText()
        {
            foreach (GameObject headshotText in HeadshotTextList)
            {
                if (headshotText.activeSelf)
                    continue;

                headshotText.SetActive(true); // must set active so that later call to GetComponentInChildren will not return null
                return headshotText;
            }

            // if no inactive found, create a new one - must use NGUI's AddChild to get correct scale
            GameObject go = NGUITools.AddChild(HUDRoot.go, prefabHeadshotText);
            go.layer = LayerMask.NameToLayer(LAYER_2D_UI_NAME);
            HeadshotTextList.Add(go);
            go.AddComponent<UIFollowTarget>();
            return go;
        }

        private IEnumerator DisableHeadshotText(GameObject headshotText)
        {
            yield return new WaitForSeconds(3f);
            headshotText.SetActive(false);
        }

        private void OnMissionStart(Mission mission)
        {
            Init();
        }

        private void OnZombieHit(Transform transform, float health, ZombiePart zombiePart)
        {
            // The parent of the hit transform must carry ZombieLegacyController; hits on a dead
            // zombie or on any non-HEAD part are ignored.
            if (transform.parent.gameObject.GetComponent<ZombieLegacyController>().Alive &&
                zombiePart == ZombiePart.Head)
            {
                ShowHeadShotText(transform);
            }
        }
    }
}
