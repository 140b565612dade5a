/*
 * Object2D test double that keeps position and size in private fields, overrides Instantiate to do
 * nothing and builds an Object2DTransform_Mock as its transform.
 */
using UnityEngine;

namespace UniLib
{
    public class Object2D_Mock : Object2D
    {
        private Vector3 position;
        private Vector3 scale;

        public Object2D_Mock() : base("Test")
        {
        }

        public override string Name
        {
            // Reads as empty whatever name the base constructor got; writes are dropped.
            get
            {
                return "";
            }

            set
            {
            }
        }

        public override Vector3 PositionInWorld
        {
            get
            {
                return position;
            }

            set
            {
                // The incoming z is discarded in favour of the object's Z property.
                position = new Vector3(value.x, value.y, Z);
            }
        }

        public override Vector2 SizeInWorld
        {
            get
            {
                return new Vector2(scale.x, scale.y);
            }

            set
            {
                // Size is stored as scale, with z fixed at 1.
                scale = new Vector3(value.x, value.y, 1f);
            }
        }

        protected override void Instantiate()
        {
        }

        protected override Object2DTransform CreateObject2DTransform(ScreenMetrics screenMetrics)
        {
            return new Object2DTransform_Mock(screenMetrics);
        }

        protected override ScreenMetrics GetScreenMetrics()
        {
            return base.GetScreenMetrics();
        }
    }
} 
