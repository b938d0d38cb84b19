// Stand-in for spine-unity's SkeletonAnimation (Esoteric Software's Spine runtime for Unity): the
// component that owns a Skeleton and its AnimationState and advances them every frame by the
// frame's time, and SkeletonDataAsset, the shared skeleton data of the component's asset. No
// skeleton file is read: an asset's data holds what its maker adds (bones, animations with their
// durations and timelines); without an asset the data is empty, and animations played by a name
// the data lacks are empty and last 0 s.
using System;
using UnityEngine;

namespace Spine.Unity {
	// Unity's version requires a MeshRenderer; the engine stand-in's Renderer plays that part (bounds).
	[RequireComponent(typeof(Renderer))]
	public class SkeletonAnimation : MonoBehaviour {
		/// <summary>Speed of all tracks; 0 holds the pose.</summary>
		public float timeScale = 1;

		/// <summary>The skeleton data (shared by the copies of the object, as a Unity asset reference is).</summary>
		public SkeletonDataAsset skeletonDataAsset;
		[NonSerialized] Spine.Skeleton _skeleton;
		[NonSerialized] Spine.AnimationState _state;

		/// <summary>Builds the skeleton and the state once (Unity's spine-unity does it in Awake).</summary>
		public void Initialize (bool overwrite) {
			if (_state != null && !overwrite) return;
			if (skeletonDataAsset == null) skeletonDataAsset = new SkeletonDataAsset { name = name };
			SkeletonData skeletonData = skeletonDataAsset.GetSkeletonData(true);
			_skeleton = new Spine.Skeleton(skeletonData);
			_state = new Spine.AnimationState(skeletonData);
		}

		public Spine.Skeleton skeleton { get { Initialize(false); return _skeleton; } }
		public Spine.Skeleton Skeleton { get { return skeleton; } }
		public Spine.AnimationState state { get { Initialize(false); return _state; } }

		void Awake () {
			Initialize(false);
		}

		void Update () {
			Spine.AnimationState st = state;
			st.Update(Time.deltaTime * timeScale);
			st.Apply(_skeleton);
		}
	}

	public class SkeletonDataAsset : UnityEngine.Object {
		[NonSerialized] SkeletonData _data;

		public SkeletonData GetSkeletonData (bool quiet) {
			if (_data == null) _data = new SkeletonData { name = name };
			return _data;
		}
	}
}
