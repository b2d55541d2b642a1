// Stand-in for Unity's Rigidbody2D (plain: moves by velocity and gravity each fixed step; the only collision response is
// Physics2D setting a falling body on the solid below it).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public float angularVelocity;
        public float mass = 1f;
        public float inertia = 1f;
        public float gravityScale = 1f;
        public float linearDamping;
        public float angularDamping = 0.05f;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool simulated = true;
        public RigidbodyConstraints2D constraints;
        public Vector2 centerOfMass;
        private bool isSleeping;
        /// <summary>Velocity the last fixed step moved by, before a rest on the ground cleared it; collisions report it.</summary>
        internal Vector2 stepVelocity;

        public Rigidbody2D()
        {
            Physics2D.Hook_Func();
        }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>Degrees about z.</summary>
        public float rotation
        {
            get => transform.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0f, 0f, value);
        }

        public void AddForce(Vector2 _force, ForceMode2D _mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic || mass <= 0f) return;
            linearVelocity += _mode == ForceMode2D.Impulse ? _force / mass : _force / mass * Time.fixedDeltaTime;
            isSleeping = false;
        }

        public void AddTorque(float _torque, ForceMode2D _mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic || inertia <= 0f) return;
            // Torque in Newton-metres turns into degrees per second as Unity does.
            float _deltaRad = _mode == ForceMode2D.Impulse ? _torque / inertia : _torque / inertia * Time.fixedDeltaTime;
            angularVelocity += _deltaRad * Mathf.Rad2Deg;
            isSleeping = false;
        }

        public void Sleep() => isSleeping = true;
        public void WakeUp() => isSleeping = false;
        public bool IsSleeping() => isSleeping;

        /// <summary>One fixed step: gravity and damping for dynamic bodies, then moves by velocity.</summary>
        internal void Step_Func(float _dt)
        {
            stepVelocity = Vector2.zero;
            if (bodyType == RigidbodyType2D.Static || isSleeping) return;
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                linearVelocity += Physics2D.gravity * gravityScale * _dt;
                linearVelocity *= 1f / (1f + _dt * linearDamping);
                angularVelocity *= 1f / (1f + _dt * angularDamping);
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) linearVelocity.x = 0f;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) linearVelocity.y = 0f;
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0) angularVelocity = 0f;
            stepVelocity = linearVelocity;
            if (linearVelocity != Vector2.zero) position += linearVelocity * _dt;
            if (angularVelocity != 0f) rotation += angularVelocity * _dt;
        }
    }
}
