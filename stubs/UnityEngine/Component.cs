// Stand-in for the Unity engine's Component, Behaviour, Transform, Collider and Camera.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectField = Engine.constructingFor;

		public GameObject gameObject { get { return gameObjectField; } }
		public Transform transform { get { return gameObjectField == null ? null : gameObjectField.transform; } }
		public override string name
		{
			get { return gameObjectField == null ? objectName : gameObjectField.name; }
			set { if (gameObjectField == null) objectName = value; else gameObjectField.name = value; }
		}
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Component { return gameObjectField.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObjectField.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return gameObjectField.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;
		internal bool live; // OnEnable was called and OnDisable not yet

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				if (value) Engine.MakeLive(this);
				else Engine.MakeDead(this);
			}
		}
	}

	public class Transform : Component
	{
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Transform() { }

		Vector3 lossyScale { get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); } }

		public Vector3 position
		{
			// Rotation is not modelled: world position is the parent's position plus its lossy
			// scale times localPosition, whereas Unity also applies the parent rotations. With a
			// parent at (10, 0, 0) scaled 2, localPosition (1, 1, 0) gives (12, 2, 0).
			get { return parentField == null ? localPosition : parentField.position + Vector3.Scale(parentField.lossyScale, localPosition); }
			set { localPosition = parentField == null ? value : Vector3.Divide(value - parentField.position, parentField.lossyScale); }
		}

		public Transform root { get { return parentField == null ? this : parentField.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		// Keeps the world position and scale, as Unity does.
		public Transform parent { get { return parentField; } set { SetParent(value, true); } }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentField) return;
			bool was = gameObject.activeInHierarchy;
			Vector3 world = position, scale = lossyScale;
			Attach(newParent);
			if (worldPositionStays)
			{
				position = world;
				localScale = parentField == null ? scale : Vector3.Divide(scale, parentField.lossyScale);
			}
			if (was != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject, !was);
		}

		internal void Attach(Transform newParent)
		{
			if (parentField != null) parentField.children.Remove(this);
			parentField = newParent;
			if (newParent != null) newParent.children.Add(this);
		}

		// A child by name, or a path "a/b" below this transform; inactive children too.
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				current = current.children.Find(c => c.name == part);
				if (current == null) return null;
			}
			return current;
		}

		public Transform FindChild(string name) { return Find(name); }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class SphereCollider : Collider { }

	public class Camera : Behaviour
	{
		// Nothing is rendered: the screen point is the world point.
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}
}
