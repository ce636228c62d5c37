/*
 * Holds inspector-set references and jump settings on a MonoBehaviour; its Update and FixedUpdate
 * have empty bodies, so nothing here acts per frame.
 */
using UnityEngine;
namespace Assets.Test
{
    public class VelriniaTest : MonoBehaviour
    {
        public InputController ip;
        public float jumpTime;
        public Rigidbody2D RigidBody;
        public Vector2 jumpVector;
        public bool IsJumping;
        public bool btnPressed;
        public float timer;
        public float jumpSpeed = 1f;

        void Update()
        {
        }

        private void FixedUpdate()
        {
        }

    }
}
