/*
 * Passes a zombie's desired speed and heading to its legacy animation system without any damping.
 * Angular speed is the heading divided by directionResponseTime, so 45 degrees with 0.2 gives 225;
 * Speed and Direction are passed as given.
 */
namespace Cynora.ProjectZ
{
    public class ZombieLegacyLocomotion
    {
        private ZombieLegacyAnimationSystem animationSystem;
        
        public float speedDampTime = 0.1f;
        public float angularSpeedDampTime = 0.25f;
        public float directionResponseTime = 0.2f;
        
        public ZombieLegacyLocomotion(ZombieLegacyAnimationSystem animationSystem) {
            this.animationSystem = animationSystem;
        }
        
        public void Update(float speed, float direction) 
        {
            var angularSpeed = direction / directionResponseTime;
            
            animationSystem.Speed = speed;

            animationSystem.AngularSpeed = angularSpeed;
            animationSystem.Direction = direction;
        }
    }
}
