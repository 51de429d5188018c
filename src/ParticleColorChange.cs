using UnityEngine;

/// <summary>
/// Sets a colour per renderer through a property block, so shared materials are not changed.
/// </summary>
public class ParticleColorChange : MonoBehaviour {
	private Renderer _renderer;
	private MaterialPropertyBlock _propBlock;
	float timer=1f;

	void Awake() {
		_propBlock = new MaterialPropertyBlock();

		// Cache renderer
		_renderer = GetComponent<Renderer>();

	}

	public void SetColor(Color color) {
		
		_renderer.GetPropertyBlock (_propBlock);

		// Assign our new value.
		_propBlock.SetColor ("_Color", color);
		// Apply the edited values to the renderer.
		_renderer.SetPropertyBlock (_propBlock);





	}
}
