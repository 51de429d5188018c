/*
 * Tracks the player's level and colour theme, saving both in PlayerPrefs, and drives the level
 * progress bar. Awake restores or seeds the saved level and colour set. LevelUp and LevelFail
 * reset the per-level counts that Fill_Progression turns into a fill ratio. SetLevelColors pushes
 * the chosen set's skybox and its stair and perfect-point colours into GameManager.
 * level_object_counter is the build budget that StairCreator spends, and temp_level_object_count
 * is the divisor for progress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LevelManager : MonoBehaviour {
	public GameManager gameManScr;
	public List<LevelColorSettings> ColorSets;
	int current_set;
	public int currentLevel;
	public int nextLevel;
	[HideInInspector] public int level_object_counter;
	public int temp_level_object_count;
	public int passed_level_object_count;
	int constant_object_value=40;

	public Text currentLevel_text;
	public Text nextLevel_text;
	public Image progression_image;

	public Text level_completed_ratio;
	public Text level_completed_ratio_SecondChance;
	public Text level_info_text;

	public Image knob1;
	public Image knob2;
	public Color knob1Color;
	public Color knob2Color;

	public GameObject LevelSuccess_panel;
	public GameObject LevelFail_panel;
	public GameObject LevelFail_SecondChance_panel;
	public GameObject LevelFail_Normal_panel;







	void Awake () {
		// GetInt returns 0 for a missing key, so this branch runs on first launch: it saves level
		// 1, then picks and saves a random colour set.
		if (PlayerPrefs.GetInt ("currentLevel") == 0) {
			PlayerPrefs.SetInt ("currentLevel", 1);
			currentLevel = PlayerPrefs.GetInt ("currentLevel");
			current_set= Random.Range(0,ColorSets.Count); 
			SetLevelColors();
			PlayerPrefs.SetInt ("current_set", current_set);
		} else {
			currentLevel = PlayerPrefs.GetInt ("currentLevel");
			current_set= PlayerPrefs.GetInt ("current_set");
			SetLevelColors();
		}

		nextLevel = currentLevel + 1;
		Set_LevelObjectCounter ();
		// Level size grows with the square root of the level: level 1 gives 40+1=41, level 10
		// gives 40+3=43 after truncation, and level 100 gives 50.
		temp_level_object_count = constant_object_value + (int)Mathf.Sqrt (currentLevel);
		passed_level_object_count = 0;

		// Keeps the knobs' starting colours; LevelUp puts knob2 back to its saved colour.
		knob1Color=knob1.color;
		knob2Color=knob2.color;

		
	}

	void Update () {
		currentLevel_text.text = currentLevel.ToString ();
		nextLevel_text.text = nextLevel.ToString ();
		level_info_text.text = "Level " + currentLevel.ToString ();
	}

	public void LevelUp(){

	// Rerolls until the set differs from the saved one, so each level changes colours. With only
	// one colour set that set is kept.
	current_set= Random.Range(0,ColorSets.Count);
	while(ColorSets.Count > 1 && current_set == PlayerPrefs.GetInt ("current_set")){
		current_set= Random.Range(0,ColorSets.Count);
		}

		// Saved before recolouring so the next LevelUp rerolls against this set.
		PlayerPrefs.SetInt ("current_set", current_set);
		SetLevelColors();

		// The new level is saved at once, so a restart resumes here; Set_LevelObjectCounter has to
		// come after this line because it reads currentLevel.
		currentLevel = nextLevel;
		Set_LevelObjectCounter ();
		PlayerPrefs.SetInt ("currentLevel", currentLevel);
		nextLevel++;
		temp_level_object_count = constant_object_value + (int)Mathf.Sqrt (currentLevel);
		passed_level_object_count = 0;
		progression_image.fillAmount = 0;
		knob2.color = knob2Color;

	}

	/// <summary>
	/// Restarts the same level: the counts are rebuilt from the unchanged currentLevel and the bar
	/// is emptied, but nothing is saved.
	/// </summary>
	public void LevelFail(){
		Set_LevelObjectCounter ();
		temp_level_object_count = constant_object_value + (int)Mathf.Sqrt (currentLevel);
		passed_level_object_count = 0;
		progression_image.fillAmount = 0;
	}

	public void Set_LevelObjectCounter(){
		level_object_counter =constant_object_value+(int)Mathf.Sqrt(currentLevel);
	}


	public void SetProgressionRatios(){
		// Both fail panels show the truncated percentage, for example fillAmount 0.487 gives "%48
		// Completed".
		level_completed_ratio.text ="%"+ ((int)(progression_image.fillAmount * 100)).ToString () + " Completed";
		level_completed_ratio_SecondChance.text ="%"+ ((int)(progression_image.fillAmount * 100)).ToString () + " Completed";
	}

	public void Fill_Progression(){
		// Each passed object adds one step: with 41 objects the first call tweens the bar to 1/41,
		// about 0.024, over 0.25 s, starting from the fill shown now.
		passed_level_object_count++;
		float temp = (float)passed_level_object_count / temp_level_object_count;
		LeanTween.value(gameObject,progression_image.fillAmount,temp,0.25f).setOnUpdate((float val)=>{
			progression_image.fillAmount=val;
		});

	}

	public void SetLevelColors(){
		// Reads indices 0 to 2 of each list, so every set needs at least three stair and three
		// perfect colours, and GameManager's lists need three slots.
		RenderSettings.skybox=ColorSets[current_set].backgroundMaterial;
		gameManScr.colorList[0]= ColorSets[current_set].stairColors[0];
		gameManScr.colorList[1]= ColorSets[current_set].stairColors[1];
		gameManScr.colorList[2]= ColorSets[current_set].stairColors[2];
		gameManScr.perfectPointColors[0]=ColorSets[current_set].perfectColors[0];
		gameManScr.perfectPointColors[1]=ColorSets[current_set].perfectColors[1];
		gameManScr.perfectPointColors[2]=ColorSets[current_set].perfectColors[2];
	}

}
