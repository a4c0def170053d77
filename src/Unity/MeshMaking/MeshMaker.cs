/*
 * Collects MeshInfo entries for objects to render, groups them by material reference into
 * MeshMakerMaterial slots, and rebuilds each slot's mesh when NeedsUpdate is set. Add, RemoveOld
 * and CheckForColorChanges set that flag, and UpdateIfNeeded clears it and rebuilds. Material
 * initialisation and renderer toggling run through enqueued callbacks whose ApplyTo does the work,
 * so a new slot joins mesh building only after its callback has run and set NeedsUpdate again.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Id;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Callbacks;
using UnityEngine;

namespace SeltaVel.Core.Unity.MeshMaking
{
	public class MeshMaker: IMeshMaker
	{
		public MeshMaker(Transform meshTransform, Transform originTransform, bool parentMeshToOrigin)
		{
			this.MeshTransform = meshTransform;
			this.OriginTransform = originTransform;
			// Zero local position and identity rotation make the mesh follow the origin exactly.
			if (parentMeshToOrigin)
			{
				this.MeshTransform.parent = this.OriginTransform;
				this.MeshTransform.localPosition = Vector3.zero;
				this.MeshTransform.localRotation = Quaternion.identity;
			}
			this._rendererActiveCallback = new MeshMaker.RenderActiveCallback(this);
		}

		public int MeshCount
		{
			get
			{
				return this._meshInfoList.Count;
			}
		}

		public bool NeedsUpdate { get; set; }

		public Transform OriginTransform { get; }

		public void ClearAllMeshesOut()
		{
			// Null or deleted objects are skipped; unlike TemporarilyDisable, this also destroys
			// and forgets every material slot.
			foreach (MeshInfo meshInfo in from t in this._meshInfoList
			where t.ObjToRender != null && t.ObjToRender.IsNotDeleted
			select t)
			{
				meshInfo.ObjToRender.NoLongerInMeshMaker();
			}
			this._meshInfoList.Clear();
			this._rendererActiveCallback.Enqueue(false);
			foreach (MeshMakerMaterial meshMakerMaterial in this.MaterialSlots.Values)
			{
				meshMakerMaterial.Destroy();
			}
			this.MaterialSlots.Clear();
		}

		public Transform MeshTransform
		{
			get
			{
				return this._meshTransform;
			}
			private set
			{
				this._meshTransform = value;
			}
		}

		public void TemporarilyDisable()
		{
			foreach (MeshInfo meshInfo in from t in this._meshInfoList
			where t.ObjToRender != null && t.ObjToRender.IsNotDeleted
			select t)
			{
				meshInfo.ObjToRender.NoLongerInMeshMaker();
			}
			this._meshInfoList.Clear();
			this._rendererActiveCallback.Enqueue(false);
		}

		public void Add(MeshInfo meshInfo)
		{
			meshInfo.Found();
			// An object already in the list is not added twice: its existing entry is refreshed,
			// only its colour is copied, and a rebuild is flagged only if that colour differs.
			foreach (MeshInfo existing in this._meshInfoList)
			{
				if (existing.ObjToRender == meshInfo.ObjToRender)
				{
					existing.Found();
					if (existing.Color.Color != meshInfo.Color.Color)
					{
						this.NeedsUpdate = true;
						existing.Color = meshInfo.Color;
					}
					return;
				}
			}
			MeshMakerMaterial meshMakerMaterial;
			if (!this.MaterialSlots.TryGetValue(meshInfo.MaterialReference, out meshMakerMaterial))
			{
				meshMakerMaterial = new MeshMakerMaterial(this.MeshTransform, meshInfo.MaterialReference, meshInfo.MaterialFinder);
				this.MaterialSlots.Add(meshInfo.MaterialReference, meshMakerMaterial);
				// Until this enqueued initialisation runs, Update skips the new slot.
				new MeshMaker.InitialiseMeshMakerMaterial(this).Enqueue(meshMakerMaterial);
			}
			this._meshInfoList.Add(meshInfo);
			meshInfo.SetAdjPosAndRot(this.OriginTransform, false);
			meshInfo.ObjToRender.InMeshMaker();
			this.NeedsUpdate = true;
		}

		public void RemoveOld()
		{
			// Walks backwards so RemoveAt does not shift entries not yet checked; timed-out
			// entries and those whose object is gone are dropped, and only live objects are
			// notified.
			for (int i = this.MeshCount - 1; i >= 0; i--)
			{
				MeshInfo meshInfo = this._meshInfoList[i];
				if (meshInfo.HasTimedOut() || (meshInfo.ObjToRender == null || !meshInfo.ObjToRender.IsNotDeleted))
				{
					if (meshInfo.ObjToRender != null && meshInfo.ObjToRender.IsNotDeleted)
					{
						meshInfo.ObjToRender.NoLongerInMeshMaker();
					}
					this._meshInfoList.RemoveAt(i);
					this.NeedsUpdate = true;
				}
			}
		}

		public void CheckForColorChanges()
		{
			foreach (MeshInfo meshInfo in this._meshInfoList)
			{
				if (meshInfo.CurrentlyDisplayedColor != meshInfo.Color.Color)
				{
					this.NeedsUpdate = true;
					break;
				}
			}
		}

		public void UpdateIfNeeded()
		{
			if (this.NeedsUpdate)
			{
				// The flag is cleared before rebuilding, so a flag set during or after this pass,
				// for example by material initialisation, triggers another pass.
				this.NeedsUpdate = false;
				this.Update();
			}
		}

		[ExtraThread("Called in background threads")]
		private void Update()
		{
			if (this.MeshCount == 0)
			{
				this._rendererActiveCallback.Enqueue(false);
				return;
			}
			// IsActive returns the callback's stored value, so enabling is enqueued only when that
			// value is not already true.
			if (!this._rendererActiveCallback.IsActive)
			{
				this._rendererActiveCallback.Enqueue(true);
			}
			foreach (MeshMakerMaterial meshMakerMaterial in this.MaterialSlots.Values)
			{
				// Slots whose initialisation callback has not run yet are skipped;
				// InitialiseMeshMakerMaterial sets NeedsUpdate so they are built on a later pass.
				if (meshMakerMaterial.IsInitiated)
				{
					meshMakerMaterial.MakeMesh(this._meshInfoList);
				}
			}
		}

		/// <summary>
		/// Keyed by each entry's MaterialReference, and each slot receives the whole entry list in
		/// MakeMesh.
		/// </summary>
		public Dictionary<ComponentId, MeshMakerMaterial> MaterialSlots = new Dictionary<ComponentId, MeshMakerMaterial>();

		private RenderActiveCallback _rendererActiveCallback;

		private Transform _meshTransform;

		private readonly List<MeshInfo> _meshInfoList = new List<MeshInfo>();

		public class InitialiseMeshMakerMaterial: CallbackWithObject<MeshMaker, MeshMakerMaterial>
		{
			public InitialiseMeshMakerMaterial(MeshMaker obj) : base(obj)
			{
			}

			protected override void ApplyTo(MeshMaker obj, MeshMakerMaterial toApply)
			{
				if (!toApply.IsInitiated)
				{
					toApply.InitiateInMainThread();
					obj.NeedsUpdate = true;
				}
			}
		}

		public class RenderActiveCallback: CallbackWithObject<MeshMaker, bool>
		{
			public bool IsActive
			{
				get
				{
					return this._toApply;
				}
			}

			public RenderActiveCallback(MeshMaker obj) : base(obj)
			{
			}

			/// <summary>
			/// Applies the enqueued flag to every slot present when the callback runs, including
			/// slots added after it was enqueued.
			/// </summary>
			protected override void ApplyTo(MeshMaker obj, bool toApply)
			{
				foreach (MeshMakerMaterial meshMakerMaterial in obj.MaterialSlots.Values)
				{
					meshMakerMaterial.SetRendererActive(toApply);
				}
			}
		}
	}
}
