// Stand-in for the spine-csharp runtime (Esoteric Software's Spine): the skeleton model.
// SkeletonData holds the setup pose (BoneData) and the animations; Skeleton is one posed instance
// of it (Bone), with its colour, alpha and current skin. No attachments, slots or meshes: nothing
// is drawn here.
namespace Spine {
	/// <summary>Setup pose of one bone.</summary>
	public class BoneData {
		public int index;
		public string name;
		public BoneData parent;
		public float x, y, rotation, scaleX = 1, scaleY = 1;

		public BoneData (int index, string name, BoneData parent) {
			this.index = index;
			this.name = name;
			this.parent = parent;
		}
	}

	/// <summary>Current pose of one bone; timelines move it relative to its BoneData.</summary>
	public class Bone {
		public BoneData data;
		public Skeleton skeleton;
		public Bone parent;
		public float x, y, rotation, scaleX, scaleY;

		public Bone (BoneData data, Skeleton skeleton, Bone parent) {
			this.data = data;
			this.skeleton = skeleton;
			this.parent = parent;
			SetToSetupPose();
		}

		public void SetToSetupPose () {
			x = data.x;
			y = data.y;
			rotation = data.rotation;
			scaleX = data.scaleX;
			scaleY = data.scaleY;
		}
	}

	/// <summary>An event key fired by an animation.</summary>
	public class Event {
		public string name;
		public float time;
	}

	public class SkeletonData {
		public string name;
		public ExposedList<BoneData> bones = new ExposedList<BoneData>();
		public ExposedList<Animation> animations = new ExposedList<Animation>();

		public Animation FindAnimation (string animationName) {
			for (int i = 0; i < animations.Count; i++)
				if (animations.Items[i].name == animationName) return animations.Items[i];
			return null;
		}
	}

	public class Skeleton {
		public SkeletonData data;
		public ExposedList<Bone> bones;
		public float r = 1, g = 1, b = 1, a = 1;
		public string skinName;

		/// <summary>Builds the bones of the data in order; a bone's parent must come before it.</summary>
		public Skeleton (SkeletonData data) {
			this.data = data;
			bones = new ExposedList<Bone>(data.bones.Count);
			for (int i = 0; i < data.bones.Count; i++) {
				BoneData bd = data.bones.Items[i];
				bones.Add(new Bone(bd, this, bd.parent == null ? null : bones.Items[bd.parent.index]));
			}
		}

		public float A { get { return a; } set { a = value; } }

		/// <summary>Skins change attachments only, which this stand-in does not draw: the name is kept.</summary>
		public void SetSkin (string skinName) {
			this.skinName = skinName;
		}

		public void SetToSetupPose () {
			SetBonesToSetupPose();
		}

		public void SetBonesToSetupPose () {
			for (int i = 0; i < bones.Count; i++)
				bones.Items[i].SetToSetupPose();
		}

		public Bone FindBone (string boneName) {
			for (int i = 0; i < bones.Count; i++)
				if (bones.Items[i].data.name == boneName) return bones.Items[i];
			return null;
		}
	}
}
