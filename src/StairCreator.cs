/*
 * Builds each level as a line of stair pieces, each placed 0.65 higher and 1.6 further along z
 * than the last. Create_Level keeps calling CreateStair while LevelManager's level_object_counter
 * is positive. Single and triple stairs spend one unit, colour changers spend none, and the piece
 * made at a count of one is the finish. currentTrueColor is the colour the ball must match: it
 * starts as the ball's colour and changes at each colour changer. Piece type and the chance of a
 * sideways loop come from level-based tables.
 */
using System.Collections.Generic;
using UnityEngine;

public class StairCreator : MonoBehaviour {
	GameManager gameManScr;
	public List<GameObject> stairPrefabList;
	public GameObject perfectObjPrefab;
	public GameObject finishObjPrefab;
	GameObject currentStair;
	public Color currentBallColor;
	public Color currentTrueColor;
	public int value_currentTrueColor;
	public Transform stairsParent;
	/// <summary>
	/// Next placement point, reset to 0 and -2 by DestoryAllStairs. Pieces go at z -2, -0.4, 1.2
	/// and so on.
	/// </summary>
	float yPos;
	float zPos=-2;
	float zDiff=1.6f;
	float yDiff=.65f;

	void Awake () {
		gameManScr = GameObject.Find ("GameManager").GetComponent<GameManager> ();
	}
	

	void Start () {
		currentBallColor = gameManScr.ballActivitiesScr.ballColor;
		// The true colour starts as the ball's colour, so the first stairs match the ball.
		currentTrueColor = currentBallColor;
	
		Create_Level ();
	}

	void Update () {
		
	}

	void Create_Level(){
		// The loop ends only because stairs and the finish lower the counter. A counter of 41
		// yields 40 stairs, the finish, and any colour changers placed between them.
		while (gameManScr.script_LevelManager.level_object_counter > 0) {
			CreateStair ();
		}
	}

	/// <summary>
	/// Finds the index of currentTrueColor in colorList, used to pick the matching perfect colour.
	/// With duplicates the last match wins, and with no match the old index stays.
	/// </summary>
	void Check_CurrentTrueColorValue(){
		for(int i=0;i<gameManScr.colorList.Count;i++){
			if (currentTrueColor == gameManScr.colorList [i]) {
				value_currentTrueColor = i;
			}
		}

	}


	void CreateStair(){
		Check_CurrentTrueColorValue ();
		// The last unit of the budget becomes the finish piece; position does not advance after
		// it.
		if (gameManScr.script_LevelManager.level_object_counter == 1) {
			GameObject gObj = Instantiate (finishObjPrefab, new Vector3 (0, yPos, zPos), transform.rotation);
			gObj.transform.SetParent (stairsParent);
			gameManScr.script_LevelManager.level_object_counter -= 1;
		} else {
			// The first two children of stairsParent are always single stairs.
			if (stairsParent.childCount < 2) {
				CreateFirstStairs ();
			} else {
				PossibilitiesOfCreatingStair ();
			}

			GameObject gObj = Instantiate (currentStair, new Vector3 (0, yPos, zPos), transform.rotation);
			gObj.transform.SetParent (stairsParent);
			Vector3 pos = gObj.transform.position;

			if (gObj.tag == "Stair1") {
				gObj.transform.GetChild (0).GetComponent<StairScript> ().SetColor (currentTrueColor);
				// Checked after parenting, so pieces from the fourth child on get a perfect point,
				// placed within 1 unit left or right of the stair and 0.33 above it.
				if (stairsParent.childCount > 3) {
					GameObject perfObj = Instantiate (perfectObjPrefab, new Vector3 (Random.Range (pos.x - 1f, pos.x + 1f), pos.y + 0.33f, pos.z), gObj.transform.rotation);
					perfObj.transform.SetParent (gObj.transform);
					perfObj.GetComponent<PerfectScript> ().SetColor (gameManScr.perfectPointColors [value_currentTrueColor]);
				}
				gameManScr.script_LevelManager.level_object_counter -= 1;
			} else if (gObj.tag == "Stair3") {
				// One random child of the triple stair gets the true colour and a perfect point
				// within 0.4 of its x; the rest get other colours.
				int r = Random.Range (0, gObj.transform.childCount);
				for (int j = 0; j < gObj.transform.childCount; j++) {
					if (j == r) {
						gObj.transform.GetChild (j).GetComponent<StairScript> ().SetColor (currentTrueColor);
						Vector3 pos2 = gObj.transform.GetChild (j).position;
						GameObject perfObj = Instantiate (perfectObjPrefab, new Vector3 (Random.Range (pos2.x - 0.4f, pos2.x + 0.4f), pos.y + 0.33f, pos.z), gObj.transform.rotation);
						perfObj.transform.SetParent (gObj.transform.GetChild (j));
						perfObj.GetComponent<PerfectScript> ().SetColor (gameManScr.perfectPointColors [value_currentTrueColor]);
					} else {
						int x = Random.Range (0, gameManScr.colorList.Count);
						// Rerolls until the colour differs from the true one, so colorList must
						// hold at least one other colour or this loop never ends.
						while (gameManScr.colorList[x] == currentTrueColor) {
							x = Random.Range (0, gameManScr.colorList.Count);
						}
						gObj.transform.GetChild (j).GetComponent<StairScript> ().SetColor (gameManScr.colorList [x]);
					}
				}
				gameManScr.script_LevelManager.level_object_counter -= 1;

			} else if (gObj.tag == "ColorChanger") {
				Color newColor = ChooseRandomColor ();
				// Same rule as above: colorList needs a colour other than the current true one.
				while (newColor == currentTrueColor) {
					newColor = ChooseRandomColor ();
				}

				// The colour swatch sits at child path 0, 0, 1 in the prefab. Updating
				// currentTrueColor makes every later piece use the new colour.
				gObj.transform.GetChild (0).GetChild (0).GetChild (1).GetComponent<StairScript> ().SetColor (newColor);
				currentTrueColor = newColor;
			}

			// Colour changers and the other pieces can all get a sideways loop here.
			PossibilitiesToAnimateStair (gObj);
			yPos += yDiff;
			zPos += zDiff;
		}

	}

	public void DestoryStair(GameObject obj){
		Destroy (obj);
	}

	public void DestoryAllStairs(){
		
		// Destroy is deferred to the end of the frame, so childCount and the child indices stay
		// fixed while this loop runs.
		for (int i = 0; i < stairsParent.childCount; i++) {
			Destroy (stairsParent.GetChild (i).gameObject);
		}

		yPos = 0;
		zPos = -2;

		SetStairCreatingColorByBallColor ();
			// The delay lets those deferred destroys finish; without it the childCount checks in
			// CreateStair would still see the old pieces.
			Invoke ("Create_Level",0.1f);

		gameManScr.ballActivitiesScr.Level_End_StateForBall();

	}

	public void SetStairCreatingColorByBallColor(){
		// The new ball colour is drawn at random from colorList and may repeat the previous one;
		// the next level's stairs start from it.
		gameManScr.ballActivitiesScr.SetBallColor(ChooseRandomColor ());
		currentBallColor = gameManScr.ballActivitiesScr.ballColor;
		currentTrueColor = currentBallColor;
	}

	void PossibilitiesOfCreatingStair(){
		// r is 0 to 99, so every branch always picks a piece. stair2 is never chosen here. At
		// level 1 the split is 51% stair1, 20% stair3 and 29% colorChanger.
		int r = Random.Range (0, 100);
		// The level comes from PlayerPrefs, which LevelManager writes on every level up.
		int currentLevel = PlayerPrefs.GetInt ("currentLevel");
			if (currentLevel < 2) {
				if (r >= 0 && r <= 50) {
					currentStair = stairPrefabList [(int)StairType.stair1];
				} else if (r > 50 && r <= 70) {
					currentStair = stairPrefabList [(int)StairType.stair3];
				} else if (r > 70 && r <= 100) {
					currentStair = stairPrefabList [(int)StairType.colorChanger];
				}
			} else if (currentLevel >= 2 && currentLevel < 5) {
				if (r >= 0 && r <= 40) {
					currentStair = stairPrefabList [(int)StairType.stair1];
				} else if (r > 40 && r <= 70) {
					currentStair = stairPrefabList [(int)StairType.stair3];
				} else if (r > 70 && r <= 100) {
					currentStair = stairPrefabList [(int)StairType.colorChanger];
				}
			} else if (currentLevel >= 5 && currentLevel < 23) {
				if (r >= 0 && r <= 20) {
					currentStair = stairPrefabList [(int)StairType.stair1];
				} else if (r > 20 && r <= 70) {
					currentStair = stairPrefabList [(int)StairType.stair3];
				} else if (r > 70 && r <= 100) {
					currentStair = stairPrefabList [(int)StairType.colorChanger];
				}
			} else if (currentLevel >= 23 && currentLevel < 55) {
				if (r >= 0 && r <= 10) {
					currentStair = stairPrefabList [(int)StairType.stair1];
			} else if (r > 10 && r <= 65) {
					currentStair = stairPrefabList [(int)StairType.stair3];
				} else if (r > 65 && r <= 100) {
					currentStair = stairPrefabList [(int)StairType.colorChanger];
				}
			
			}else{
				
				if (r >= 0 && r <= 5) {
					currentStair = stairPrefabList [(int)StairType.stair1];
			} else if (r > 5 && r <= 60) {
					currentStair = stairPrefabList [(int)StairType.stair3];
				} else if (r > 60 && r <= 100) {
					currentStair = stairPrefabList [(int)StairType.colorChanger];
				}
			}

	}

	void PossibilitiesToAnimateStair(GameObject g_Obj){
		// r runs from 1 to 99. At level 1 only r = 1 animates, about 1%; levels 2 to 4 give 8 in
		// 99, and level 40 onward gives 80 in 99.
		int r = Random.Range (1, 100);
		int currentLevel = PlayerPrefs.GetInt ("currentLevel");
		if (currentLevel < 2) {
			if (r >= 0 && r <= 1) {
				AnimationChooser (g_Obj);
			}
		} else if (currentLevel >= 2 && currentLevel < 5) {
			if (r >= 0 && r <= 8) {
				AnimationChooser (g_Obj);
			}
		} else if (currentLevel >= 5 && currentLevel < 15) {
			if (r >=0 && r <= 25) {
				AnimationChooser (g_Obj);
			}
		} else if (currentLevel >= 15 && currentLevel < 25) {
			if (r >= 0 && r <= 50) {
				AnimationChooser (g_Obj);
			}


			} else if (currentLevel >= 25 && currentLevel < 40) {
			if (r >= 0 && r <= 65) {
				AnimationChooser (g_Obj);
			}
			
		}else{
			if (r >= 0 && r <= 80) {
				AnimationChooser (g_Obj);
			}
		}

		
	}

	public void AnimationChooser(GameObject g_Obj){
		// The upper bound is exclusive, so 1, 2 and 3 are equally likely and one branch always
		// runs.
		int r= Random.Range(1,4);
		if(r==1){
			AnimLeft (g_Obj);
		}else if(r==2){
			AnimRight (g_Obj);
		}else if(r==3){
			AnimRightLeft (g_Obj);
		}
	}

	void AnimLeft(GameObject g_Obj){
		// Each leg targets an offset from the position at the moment it starts, and the completion
		// callback restarts the cycle, giving an endless 1 s sway.
		LeanTween.move(g_Obj,g_Obj.transform.position+new Vector3(-0.4f,0f,0f),.5f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(()=>{
		LeanTween.move(g_Obj,g_Obj.transform.position+new Vector3(0.4f,0f,0f),.5f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(()=>{
				AnimLeft (g_Obj);
			});
		});
	}

	void AnimRight(GameObject g_Obj){
		LeanTween.move(g_Obj,g_Obj.transform.position+new Vector3(0.4f,0f,0f),.5f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(()=>{
			LeanTween.move(g_Obj,g_Obj.transform.position+new Vector3(-0.4f,0f,0f),.5f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(()=>{
				AnimRight (g_Obj);
			});
		});
	}

	void AnimRightLeft(GameObject g_Obj){
		// Moves right 0.4, then left 0.8 over 1 s, then right 0.4, for a 2 s cycle centred on the
		// start point.
		LeanTween.move(g_Obj,g_Obj.transform.position+new Vector3(0.4f,0f,0f),.5f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(()=>{
			LeanTween.move(g_Obj,g_Obj.transform.position+new Vector3(-0.8f,0f,0f),1f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(()=>{
				LeanTween.move(g_Obj,g_Obj.transform.position+new Vector3(0.4f,0f,0f),.5f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(()=>{
					AnimRightLeft (g_Obj);
				});
			});
		});
	}

	void CreateFirstStairs(){
		currentStair = stairPrefabList [(int)StairType.stair1];
	
	}

	Color ChooseRandomColor(){
		// A uniform pick; callers reroll when the colour must differ from the true one.
		int x = Random.Range (0, gameManScr.colorList.Count);
		return gameManScr.colorList [x];
	}

	public void CreatingOfStart(){
		// Builds pieces until stairsParent holds 17 children, without the budget check that
		// Create_Level uses.
		while (stairsParent.childCount <= 16) {
			CreateStair ();
		}


	}

}
