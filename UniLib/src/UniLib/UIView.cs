/*
 * Base node for the 2D UI: each view owns a mesh through Object2D, a colour and a tree of subviews
 * linked by parent and childrens. Constructors set name, size and position, then Create gives the
 * view a shared vertex-colour material and registers it with Main.ui. PropertyAnimation packs
 * start and target values into an AnimationDetails and hands it to Main.ui to run. Show, Hide,
 * clipping flags and Destroy all walk down the subtree, and Destroy also unlinks the view from its
 * parent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UniLib
{
	/// <summary>
	/// BasicView for all 2D UI objects used only on Device side
	/// </summary>
	public class UIView : Object2D, GestureEvent
	{
		public static int kk = 0;
		/// <summary>
		/// One material instance shared by every view, created on the first Create call.
		/// </summary>
		private static Material simpleVertexColorMaterial = null;
		/// <summary>
		/// Only the latest animation started on this view is kept here, so Destroy stops just that
		/// one.
		/// </summary>
		private AnimationDetails animationDetails;
		private Color32 _Color;

		protected UIView parent = null;
		/// <summary>
		/// Both links of the tree must stay in step: AddSubView, DetachView and RemoveFromSuperview
		/// update the child list together with the parent field.
		/// </summary>
		internal List<UIView> childrens = new List<UIView>();
		private bool clipChildrens = false; //indicate if the children should be clipped to the bounds of the parent

		// When determining if UIView is being clipped or not we don't want to test for any bounds changes unless the
		// clipped value is switching on and off. 
		private bool unknown = true; 
		private bool clipped = false;

		public UIView(string name = "View") : base(name)
		{
			Name = name;
			Create();
		}

		public UIView(IntRect rect, string name = "View") : base(name)
		{
			Name = name;
			SizeInPixels = new IntVector2(rect.width, rect.height);
			PositionInPixels = new IntVector2(rect.x, rect.y);
			Create();
		}

		[System.Obsolete("Constructor with 'Rect rect' argument is deprecated, please use 'IntRect' instead.")]
		public UIView(Rect rect, string name = "View") : base(name)
		{
			GetGameObject().name = name;
			// The casts drop fractions, so a width of 10.7 becomes 10.
			SizeInPixels = new IntVector2((int)rect.width, (int)rect.height);
			PositionInPixels = new IntVector2((int)rect.x, (int)rect.y);
			Create();
		}

		public AnimationDetails PropertyAnimation(float duration, IntRect newViewFrame, EaseType easeType, System.Action OnCompletitionEventHandler = null)
		{
			// Start and destination lists must keep the same order (x, y, width, height), since
			// values are paired by index.
			animationDetails = new AnimationDetails();

			//initial values
			animationDetails.start.Add(LocalPositionInPixels.x);
			animationDetails.start.Add(LocalPositionInPixels.y);
			animationDetails.start.Add(SizeInPixels.x);
			animationDetails.start.Add(SizeInPixels.y);

			//end values
			animationDetails.destination.Add(newViewFrame.x);
			animationDetails.destination.Add(newViewFrame.y);
			animationDetails.destination.Add(newViewFrame.width);
			animationDetails.destination.Add(newViewFrame.height);
			animationDetails.propertyAnimationType = PropertyAnimationType.ViewFrame;
			animationDetails.duration = duration;
			animationDetails.completition = OnCompletitionEventHandler;
			animationDetails.view = this;
			animationDetails.easeType = easeType;

			// Returned details can be stopped by the caller; the view itself stops only the one
			// held in animationDetails.
			Main.ui.AddToAnimation(animationDetails);

			return animationDetails;
		}

		public AnimationDetails PropertyAnimation(float duration, Color32 color, EaseType easeType, System.Action OnCompletitionEventHandler = null)
		{
			animationDetails = new AnimationDetails();

			//initial values
			animationDetails.start.Add(Color.r);
			animationDetails.start.Add(Color.g);
			animationDetails.start.Add(Color.b);
			animationDetails.start.Add(Color.a);

			//end values
			animationDetails.destination.Add(color.r);
			animationDetails.destination.Add(color.g);
			animationDetails.destination.Add(color.b);
			animationDetails.destination.Add(color.a);
			animationDetails.propertyAnimationType = PropertyAnimationType.Color;
			animationDetails.duration = duration;
			animationDetails.completition = OnCompletitionEventHandler;
			animationDetails.view = this;
			animationDetails.easeType = easeType;

			Main.ui.AddToAnimation(animationDetails);

			return animationDetails;
		}

		/// <summary>
		/// Walks up from view through its parents and returns true when it reaches this view, so a
		/// view counts as its own ancestor. Reaching a null parent means no match.
		/// </summary>
		public bool IsAncestor(UIView view)
		{
			if (this == view)
				return true;

			// base case
			if (view == null)
				return false;

			return IsAncestor(view.parent);
		}

		public virtual void Center()
		{
			IntVector2 parentSize;
			if( parent != null )	// Center only in major view(parent one ) for children 
				parentSize = parent.SizeInPixels;
			else 					// Center in device for root view
				parentSize = new IntVector2( Screen.width , Screen.height );

			// Integer halves round down: a 101 px parent and a 31 px child give 50 - 15 = 35.
			int xCenter = parentSize.x /2  - SizeInPixels.x/2;		
			int yCenter = parentSize.y /2 - SizeInPixels.y/2 ;

			LocalPositionInPixels = new IntVector2(xCenter, yCenter);
		}

		public virtual Color32 Color
		{
			get { return _Color; }
			set
			{
				_Color = value;
				ColorizeMesh(value);
			}
		}

		/// <summary>
		/// The animation is stopped first so it cannot write to the view after it is torn down.
		/// </summary>
		public override void Destroy()
		{
			if (animationDetails != null)
				animationDetails.Stop();

			base.Destroy();
			if (parent != null)
			{
				parent.DetachView(this);
				parent = null;
			}

			// Each child's Destroy calls DetachView on this view and removes itself from
			// childrens, so the loop runs from the end to keep the remaining indices valid.
			for (int i = childrens.Count - 1; i >= 0; i--)
				childrens[i].Destroy();

			childrens.Clear();
		}

		public void DetachView(UIView view)
		{
			childrens.Remove(view);
		}

		public void AddSubView(UIView view)
		{
			// A view that has a parent leaves it first, so only the new parent holds it.
			if (view.parent != null)
				view.parent.DetachView(view);
			// The engine-side parent and the view-tree parent are set together so both trees
			// agree.
			view.SetParent(this);
			view.parent = this;
			// Only a true flag is pushed down, so a new child of a non-clipping parent keeps its
			// own setting.
			if (clipChildrens)
				view.ClipChildrensRecursively(true);

			childrens.Add(view);
		}

		/// <summary>
		/// The view must have a parent, since parent is dereferenced without a check.
		/// </summary>
		public void RemoveFromSuperview()
		{
			parent.childrens.Remove( this );
			SetParent(null);
			parent = null;
		}

		public void ResizableImageWithCapInsets(UIEdgeInsets edgeInsets)
		{
			// The cap-inset mesh is built from the view size and the current texture size, so a
			// texture must already be assigned.
			GetGameObject().GetComponent<MeshFilter>().mesh = MeshCreator.CreateCapInsetMesh(edgeInsets, SizeInPixels, new IntVector2(Texture.width, Texture.height));
			MaterialComponent = Main.res.GetMaterial("UI-Transparent-9Slices");
			MaterialComponent.SetVector("_ScreenSize", new Vector4(Screen.width, Screen.height, 0, 0));
			// Assigning Texture to itself runs its setter again after the material swap.
			Texture = Texture;
		}

		public void ClipChildrensRecursively(bool clip)
		{
			// Sets the same flag on the whole subtree.
			clipChildrens = clip;
			for (int i = 0; i < childrens.Count; i++)
				childrens[i].ClipChildrensRecursively(clip);
		}

		public override void Hide()
		{
			base.Hide();
			for (int i = 0; i < childrens.Count; i++)
				childrens[i].Hide();
		}

		public override void Show()
		{
			base.Show();
			for (int i = 0; i < childrens.Count; i++)
				childrens[i].Show();
		}

		public UIView GetParentView()
		{
			return parent;
		}

		public virtual void OnDraggingEvent(IntVector2 startPoint, IntVector2 actualPosition) { }
		public virtual void OnSwipeUp() { }
		public virtual void OnSwipeRight() { }
		public virtual void OnSwipeDown() { }
		public virtual void OnSwipeLeft() { }
		public virtual void OnPinchEvent(int wide) { }
		public virtual void OnTouchDown(IntVector2 position) { }
		public virtual void OnTouchDown(List<UIView> touchedViewsWithIgnoredZ) { }
		public virtual void OnTouchUp(IntVector2 position) { }
		public virtual void OnLeft() { }
		public virtual void OnLongTouch(IntVector2 position) { }
		public virtual void OnDoubleTouch(IntVector2 position) { }

		public virtual void OutOfBounds() { }

		public IntRect Frame()
		{
			return new IntRect(PositionInPixels, SizeInPixels);
		}

		/// <summary>
		/// Without clipping the frame is only cut to the screen; with clipping it is also cut by
		/// the parent's visible frame, which recurses, so every clipping ancestor narrows the
		/// result.
		/// </summary>
		public IntRect VisibleFrame()
		{
			if (!clipChildrens)
			{
				return IntRect.Intersection(Main.screenRect, Frame());
			}
			else
			{
				if (parent != null)
					return IntRect.Intersection(Frame(), parent.VisibleFrame());
				else
					return IntRect.Intersection(Main.screenRect, Frame());
			}
		}

		[System.Obsolete("Use Frame() instead.")]
		public IntRect ViewFrame()
		{
			return new IntRect(PositionInPixels, SizeInPixels);
		}

		public virtual void Handle()
		{
			Clip(this);
		}

		protected virtual void OnTouchDownEvent
			()
		{
		}
		/******************/
		/* PRIVATE METHODS*/
		/****************/

		[System.Obsolete("Use VisibleFrame() instead.")]
		protected IntRect ClippingRectangle()
		{
			return VisibleFrame();
		}

		private void Clip(UIView viewToClip)
		{
		}

		private void UpdateClipped( bool clips )
		{
			if (unknown)
			{
				clipped = clips;
				unknown = false;
			}
			if( clips && !clipped )
			{
				OnBecomeClipped();
				clipped = true;
			} 
			else if( !clips && clipped )
			{
				OnBecomeUnclipped();
				clipped = false;
			}
		}

		private void OnBecomeUnclipped()
		{
			Debug.Log("Unclipped: "+ PositionInWorld.y);
			Color = new Color32( 0 , 255 , (byte) Random.Range( 0 , 40 ) , 255 );
			Blend.BlendWithSolidColor( Texture , new Color32( 0,255,0,255 ) );
		}

		private void OnBecomeClipped()
		{
			Debug.Log("Clipped: "+ PositionInWorld.y);
			Blend.BlendWithSolidColor( Texture , new Color32(255,0,0,255)  );
		}

		protected virtual void Create()
		{
			if (simpleVertexColorMaterial == null)
				simpleVertexColorMaterial = new Material(Main.res.GetMaterial("UI-SimpleVertexColor"));

			SharedMaterialComponent = simpleVertexColorMaterial;
			// Assigning _Color directly sets the start colour, opaque black, without going through
			// the virtual Color property.
			ColorizeMesh(_Color = new Color32(0, 0, 0, 255));
			// Registration with Main.ui comes last, once material and colour are set.
			Main.ui.Add(this);
		}
	}
}
