using UnityEngine;

/// <summary>
/// Tints a perfect point through a property block, so the shared material is not changed.
/// </summary>
public class PerfectScript : MonoBehaviour {
	private Renderer _renderer;
	private MaterialPropertyBlock _propBlock;
	float timer=1f;

	void Awake() {
		_propBlock = new MaterialPropertyBlock();

		// Cache renderer
		_renderer = GetComponent<Renderer>();

	}

	/// <summary>
	/// Reads the block first, so other properties already set on the renderer are kept.
	/// </summary>
	public void SetColor(Color color) {

		// Get the current value of the material properties in the renderer.
		_renderer.GetPropertyBlock (_propBlock);

		// Assign our new value.
		_propBlock.SetColor ("_Color", color);
		// Apply the edited values to the renderer.
		_renderer.SetPropertyBlock (_propBlock);





	}
}
