/*
 * Recolours this renderer every frame through a property block, choosing a GameManager
 * perfect-point colour from the ball's current point value.
 */
using UnityEngine;

public class PerfectPoint : MonoBehaviour {
	GameManager gameManScr;
	private Renderer _renderer;
	private MaterialPropertyBlock _propBlock;


	void Awake () {
		_propBlock = new MaterialPropertyBlock();

		// Cache renderer
		_renderer = GetComponent<Renderer>();
		// Needs an object named GameManager in the scene.
		gameManScr = GameObject.Find ("GameManager").GetComponent<GameManager> ();

	}
	

	void Update () {
		
		// A pointValue of 2 or more picks perfectPointColors[0], and 1 or less picks index 1.
		if(gameManScr.ballActivitiesScr.pointValue>1){
			SetPointColor(gameManScr.perfectPointColors[0]);
		}else{
			SetPointColor(gameManScr.perfectPointColors[1]);
		}

	}

	public void SetPointColor(Color color) {

		_renderer.GetPropertyBlock (_propBlock);

		// Assign our new value.
		_propBlock.SetColor ("_Color", color);
		// Apply the edited values to the renderer.
		_renderer.SetPropertyBlock (_propBlock);

	}
}
