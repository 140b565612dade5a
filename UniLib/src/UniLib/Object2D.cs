/*
 * Wraps a Unity GameObject that carries a shared quad mesh and uses it as a flat 2D sprite. Its
 * size and position are set in screen pixels and turned into world units through
 * Graphics.screenMetrics. Objects form their own parent/child tree beside Unity's transform
 * hierarchy. Each object keeps a pixel offset from its parent and a depth, and moving or
 * re-depthing a parent pushes the same change down to its children. Textures come either as a
 * library Texture wrapper, which brings UV clamp bounds and possibly its own material, or as a
 * plain Texture2D.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Assertions;

namespace UniLib
{
    public class Object2D
    {
        /// <summary>
        /// Built on the first Instantiate and shared by every instance as sharedMesh. Per-object
        /// changes such as ColorizeMesh go through meshFilter.mesh instead, which Unity copies per
        /// renderer.
        /// </summary>
        private static Mesh     quad                    = null;
        protected GameObject    obj                     = null;

        private DebugObjectInfo         doi;
        private Color32[]               colors          = new Color32[4];
        private Texture                 tex             = null;
        private MeshCollider            collider        = null;
        private IntVector2              sizeInPixels    = new IntVector2(0, 0);
        private Vector2                 sizeInWorld     = new Vector2();
        private IntVector2              positionInPixels = new IntVector2(0, 0);
        private IntVector2              localPositionInPixels = new IntVector2(0, 0);
        private Object2D                parent          = null;
        /// <summary>
        /// Children attached through SetParent. The PositionInPixels and Z setters keep them in
        /// step, and Destroy empties the list.
        /// </summary>
        private List<Object2D>          childrens;
        /// <summary>
        /// Last depth assigned through Z. The Z setter uses it as the base for shifting children,
        /// while the Z getter reads the transform instead.
        /// </summary>
        private float                   z               = 0.0f;
        private MeshFilter              meshFilter      = null;
        private Renderer                renderer;
        private Texture2D               texture;

        private static Material         uiTransparentMaterial = null;


        /// <summary>
        /// Relays Unity's OnBecameVisible and OnBecameInvisible messages, which Unity sends to
        /// components on a GameObject with a renderer, into the two action fields.
        /// </summary>
        private class VisibilityEvents : MonoBehaviour
        {
            public System.Action OnBecameVisibleEvent;
            public System.Action OnBecameInvisibleEvent;

            private Object2D obj;

            public void Setup(Object2D obj)
            {
                this.obj = obj;
            }

            void OnBecameVisible()
            {
                OnBecameVisibleEvent();
            }
            void OnBecameInvisible()
            {
                OnBecameInvisibleEvent();
            }
        }

        /// <summary>
        /// Instantiate has to run first because the Name setter writes to the GameObject it
        /// creates.
        /// </summary>
        public Object2D(string name = "New Object")
        {
            Instantiate();
            Name = name;
            childrens = new List<Object2D>(); 
        }
        /// <summary>
        /// Fills all four vertex colors with one value, so the loop assumes a four-vertex mesh.
        /// Reading meshFilter.mesh gives this renderer its own mesh copy, which leaves the shared
        /// quad uncoloured.
        /// </summary>
        protected void ColorizeMesh(Color32 color)
        {
            for(int i = 0; i < 4; i++)
                colors[i] = color;
            meshFilter.mesh.colors32 = colors;
        }

        /// <summary>
        /// Subclasses may override this to build a different GameObject. The base version uses the
        /// static quad and turns off shadows and light probes for flat rendering.
        /// </summary>
        protected virtual void Instantiate()
        {
            if (quad == null)
                quad = MeshCreator.MakeQuad();
            
            obj = new GameObject();
            renderer = obj.AddComponent<MeshRenderer>();
            meshFilter = obj.AddComponent<MeshFilter>();
            meshFilter.sharedMesh = quad;
            renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            renderer.receiveShadows = false;
            renderer.useLightProbes = false;
        }
        protected virtual ScreenMetrics GetScreenMetrics() { return Graphics.screenMetrics; }

        /// <summary>
        /// A null argument is only logged, and construction still goes ahead with it.
        /// </summary>
        protected virtual Object2DTransform CreateObject2DTransform(ScreenMetrics screenMetrics)
        {
            if (screenMetrics == null) Debug.LogError("Input parameter inScreenMetrics cannot be null");
            return new Object2DTransform(screenMetrics);
        }

        public GameObject GetGameObject()
        {
            return obj;
        }

        /// <summary>
        /// Adds a collider only if none exists. If one was already there, the field stays null and
        /// Visible will not toggle it.
        /// </summary>
        public void AddCollider()
        {
            if (obj.GetComponent<MeshCollider>() == null)
                collider = obj.AddComponent<MeshCollider>();
        }

        /// <summary>
        /// Passing null detaches from the current parent. Otherwise the object first detaches, then
        /// joins the new parent and takes a depth 0.02 below the parent's Z, which also shifts its
        /// own children. It keeps its screen spot by storing the difference of the two current
        /// positions as its local offset: at (100,50) under a parent at (40,10), the offset becomes
        /// (60,40).
        /// </summary>
        protected void SetParent(Object2D parent)
        {
            if (parent == null)
            {
                if (this.parent != null)
                {
                    this.parent.childrens.Remove(this);
                    this.parent = null;
                }
                return;
            }
            SetParent(null);
            this.parent = parent;
            this.parent.childrens.Add(this);
            this.Z = parent.Z - 0.02f; 
            localPositionInPixels = PositionInPixels - parent.PositionInPixels;
        }

        protected Object2D GetParent()
        {
            return parent;
        }

        /// <summary>
        /// Schedules removal of the GameObject after the delay. Unlike Destroy(), it leaves the
        /// parent link and the children as they are.
        /// </summary>
        protected virtual void Destroy(float time)
        {
            GameObject.Destroy(obj, time);
        }

        public virtual void Destroy()
        {
            // Detaching first removes this object from its parent's list, so the parent no longer
            // moves it. Each child detaches itself too, so the children are walked from the end.
            SetParent(null);
            for (int i = childrens.Count - 1; i >= 0; i--)
                childrens[i].Destroy();
            childrens.Clear();
            GameObject.Destroy(obj);
        }

        public Mesh MeshComponent
        {
            set { obj.GetComponent<MeshFilter>().mesh = value; }
        }

        /// <summary>
        /// Hiding also disables the collider added by AddCollider, so a hidden object takes no
        /// collider hits.
        /// </summary>
        public bool Visible
        {
            get { return renderer.enabled; }
            set 
            {
                renderer.enabled = value;
                if (collider != null)
                    collider.enabled = value;
            }
        }

        [System.Obsolete("Please use Visible instead.")]
        public virtual void Hide()
        {
            Visible = false;
        }

        [System.Obsolete("Please use Visible instead.")]
        public virtual void Show()
        {
            Visible = true;
        }

        public Material SharedMaterialComponent
        {
            get { return renderer.sharedMaterial; }
            set { renderer.sharedMaterial = value; }
        }

        public Material MaterialComponent
        {
            get { return renderer.material; }
            set { renderer.material = value; }
        }

        /// <summary>
        /// Turns a pixel rectangle into texture-relative UVs offset by the wrapper's clamp origin.
        /// For rect (32,0,16,16) on a 128x64 texture, the size is 0.125 by 0.25 and the offset is
        /// the clamp origin plus (0.25,0).
        /// </summary>
        public void SetMeshUV(IntRect rect)
        {
            if (tex != null)
            {
                Rect r = new Rect(
                    (float)rect.x / tex.texture.width,
                    (float)rect.y / tex.texture.height,
                    (float)rect.width / tex.texture.width,
                    (float)rect.height / tex.texture.height);
                Graphics.SetMeshUV(obj, r.width, r.height, tex.clamp.x + r.x, tex.clamp.y + r.y);
            }
            else
            {
                // Without a texture wrapper the whole plain texture is shown.
                Graphics.SetMeshUV(obj, 1, 1, 0, 0);
            }
        }

        /// <summary>
        /// A wrapper material is used as the shared material, so the screen vectors and main
        /// texture set here reach every renderer sharing it. Without one, renderer.material is
        /// edited, which Unity gives this renderer as its own copy. The UVs are then reset to the
        /// wrapper's clamp area.
        /// </summary>
        public void SetTexture(Texture texture)
        {
            this.tex = texture;
            this.texture = texture.GetTexture2D();
            bool customMaterial = false;
            if (texture.material != null)
            {
                customMaterial = true;
                SharedMaterialComponent = texture.material;
                SharedMaterialComponent.SetVector("_ScreenSize", new Vector4(Screen.width, Screen.height, 0, 0));
                SharedMaterialComponent.SetVector("_Rect", new Vector4(0, 0, Screen.width, Screen.height));
            }
            if (customMaterial)
                SharedMaterialComponent.SetTexture("_MainTex", this.texture);
            else
                MaterialComponent.SetTexture("_MainTex", this.texture);
            Graphics.SetMeshUV(obj, texture.clamp.width, texture.clamp.height, texture.clamp.x, texture.clamp.y);
        }

        /// <summary>
        /// Loads the UI-Transparent material once for all instances. The wrapper field and the UVs
        /// are left unchanged, so a later SetMeshUV still uses any earlier wrapper.
        /// </summary>
        public void SetTexture(Texture2D texture, bool overrideMaterial = true)
        {
            this.texture = texture;
            if (overrideMaterial)
            {
                if (uiTransparentMaterial == null)
                    uiTransparentMaterial = Main.res.GetMaterial("UI-Transparent");
                MaterialComponent = uiTransparentMaterial; 
            }    
            MaterialComponent.SetTexture("_MainTex", texture);
        }

        [System.Obsolete("Property Texture is deprecated, please use 'SetTexture' instead.")]
		public Texture2D Texture
        {
            get { return texture; }
            set 
            {
                texture = value; 
                // Resets the UVs to cover the whole texture.
                Graphics.SetMeshUV(obj, 1, 1, 0, 0);
                MaterialComponent.SetTexture("_MainTex", texture);
            }
        }

        public virtual string Name 
        {
            get { return obj.name; }
            set { obj.name = value; }
        }

        public virtual IntVector2 SizeInPixels
        {
            get { return sizeInPixels; }
            set
            {
                sizeInPixels = value;
                // World size equals pixel size. The z of 1 is dropped when the Vector3 converts to
                // the Vector2 property.
                SizeInWorld = new Vector3(value.x, value.y, 1);
                //обойти возможные расхождения в целых и плавающих числах
                //избежать дергание изображения
                PositionInPixels = PositionInPixels;
            }
        }
        public virtual Vector2 SizeInWorld
        {
            set { 
                sizeInWorld = value;
                obj.transform.localScale = value;              
            }
            get { return sizeInWorld; }
        }
        /// <summary>
        /// Updates the local offset first, then moves the transform to the converted point while
        /// keeping its current depth. It then reapplies each child's unchanged offset, so children
        /// follow recursively: a parent moving from (40,10) to (50,10) carries a child with offset
        /// (60,40) to (110,50).
        /// </summary>
        public virtual IntVector2 PositionInPixels
        {
            set
            {
                if(parent != null) localPositionInPixels = value - parent.PositionInPixels;
                positionInPixels = value;
                Vector3 pos = Graphics.screenMetrics.ToWorldPosition(new IntVector2(value.x, value.y));
                pos.z = Z;
                PositionInWorld = pos;
                for (int i = 0; i < childrens.Count; i++)
                    childrens[i].LocalPositionInPixels = childrens[i].LocalPositionInPixels;
            }
            get { return positionInPixels; }

        }
        /// <summary>
        /// The setter routes through PositionInPixels, whose recomputed offset equals the value
        /// just stored. Without a parent, the local position is the absolute one.
        /// </summary>
        public virtual IntVector2 LocalPositionInPixels
        {
            set
            {
                localPositionInPixels = value;
                if (parent != null)
                {
                    PositionInPixels = parent.PositionInPixels + value;
                }
                else {
                    PositionInPixels = value;
                }
            }
            get {
                if (parent != null)
                    return localPositionInPixels;
                return PositionInPixels;            
            }

        }
        public virtual Vector3 PositionInWorld
        {
            set
            {
                obj.transform.position = value;
            }
            get
            {
                return obj.transform.position;
            }
        }
        /// <summary>
        /// Children are shifted before z is overwritten because each child's offset is measured
        /// from the old z. With the parent at 0 and a child at -0.02, setting 5 moves the child to
        /// 4.98. The getter reads the transform's depth rather than the field.
        /// </summary>
        public float Z
        {
            set
            {
                for (int i = 0; i < childrens.Count; i++)
                {
                    float zDelta = childrens[i].z - z;
                    childrens[i].Z = zDelta + value;
                }

                z = value;
                PositionInWorld = new Vector3(PositionInWorld.x, PositionInWorld.y, value);
            }
            get
            { return PositionInWorld.z; }
        }
    }

}
