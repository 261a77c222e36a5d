// Stand-in for 2D Toolkit (tk2d): sprites keep their colour, sprite name and collection; text meshes keep their text.
// A tk2dButton's Press() is the stand-in's own: it raises ButtonPressedEvent and sends its message name to its target,
// as a tap on the button does, unless another object's enabled collider lies in front of the button at its point.
using UnityEngine;

public class tk2dSpriteDefinition {
	public string name;
}

public class tk2dSpriteCollectionData : Object {
}

public class tk2dBaseSprite : MonoBehaviour {
	[SerializeField] string spriteName = "";
	[field: SerializeField] public Color color { get; set; } = Color.white;
	[field: SerializeField] public tk2dSpriteCollectionData Collection { get; private set; }
	public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = spriteName }; } }

	public bool SetSprite(string name) {
		spriteName = name;
		return true;
	}

	public bool SetSprite(tk2dSpriteCollectionData collection, string name) {
		Collection = collection;
		return SetSprite(name);
	}
}

public class tk2dSprite : tk2dBaseSprite {
}

public class tk2dTextMesh : MonoBehaviour {
	[field: SerializeField] public string text { get; set; } = "";
}

public class tk2dButton : MonoBehaviour {
	public GameObject targetObject;
	public string messageName = "";
	public delegate void ButtonHandler(tk2dButton source);
	public event ButtonHandler ButtonPressedEvent;

	public void Press() {
		if (!enabled || !gameObject.activeInHierarchy) {
			return;
		}
		Vector3 p = transform.position, eye = Camera.main.transform.position;
		RaycastHit hit;
		if (Physics.Raycast(new Ray(new Vector3(p.x, p.y, eye.z), Vector3.forward), out hit) && hit.collider.gameObject != gameObject && hit.distance < p.z - eye.z) {
			return;
		}
		if (ButtonPressedEvent != null) {
			ButtonPressedEvent(this);
		}
		if (targetObject != null && messageName != "") {
			targetObject.SendMessage(messageName);
		}
	}
}
