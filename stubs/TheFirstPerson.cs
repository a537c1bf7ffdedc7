// A small working replacement for the first-person controller package TheFirstPerson: a controller
// that jumps on Space and lands where it started, and the extensions it calls after its update.
using UnityEngine;

namespace TheFirstPerson
{
    public struct TFPData
    {
        public bool jumping;
        public float timeSinceGrounded;
    }

    public class TFPInfo
    {
    }

    public class TFPExtension : MonoBehaviour
    {
        public virtual void ExPostUpdate(ref TFPData data, TFPInfo info)
        {
        }
    }

    public class TFPController : MonoBehaviour
    {
        public float jumpSpeed = 5;
        public float gravity = 9.81f;
        TFPData data;
        readonly TFPInfo info = new TFPInfo();
        float groundHeight, verticalSpeed;

        void Update()
        {
            if (!data.jumping && Input.GetKeyDown(KeyCode.Space))
            {
                data.jumping = true;
                groundHeight = transform.position.y;
                verticalSpeed = jumpSpeed;
            }
            if (data.jumping)
            {
                verticalSpeed -= gravity * Time.deltaTime;
                Vector3 position = transform.position + Vector3.up * verticalSpeed * Time.deltaTime;
                data.jumping = position.y > groundHeight;
                position.y = Mathf.Clamp(position.y, groundHeight, Mathf.Infinity);
                transform.position = position;
            }
            data.timeSinceGrounded = data.jumping ? data.timeSinceGrounded + Time.deltaTime : 0;
            foreach (TFPExtension extension in gameObject.GetComponents<TFPExtension>())
                extension.ExPostUpdate(ref data, info);
        }
    }
}
