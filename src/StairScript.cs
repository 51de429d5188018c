using UnityEngine;

/// <summary>
/// Colours a stair piece and remembers the colour, so it can be compared later.
/// </summary>
public class StairScript : MonoBehaviour {
	private Renderer _renderer;
	private MaterialPropertyBlock _propBlock;
	public Color itsColor;
	void Awake() {
		_propBlock = new MaterialPropertyBlock();

		// Cache renderer
		_renderer = GetComponent<Renderer>();

	}

	public void SetColor(Color color) {
		// Get the current value of the material properties in the renderer.
		_renderer.GetPropertyBlock (_propBlock);

		// Assign our new value.
		_propBlock.SetColor ("_Color", color);
		// Apply the edited values to the renderer.
		_renderer.SetPropertyBlock (_propBlock);

		// Stored so other code can read the colour that was set.
		itsColor = color;

	}


}
