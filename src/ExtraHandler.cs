/*
 * Runs the board's extras: it spawns the extra icons from Resources, flies coloured orbs from a
 * given position toward the loading extra of their colour, and carries out the spearman extra when
 * a piece is tapped. LoadExtra queues orbs into l_souls, and FixedUpdate moves and removes them
 * while the board is not paused. ActivateExtra acts on Global.s_extraState and then calls
 * ExtraReset, which clears the selection and the b_extraActivated guard. CleanUp resets the same
 * way and destroys the spawned icons. Usage is tallied in Global.s_extrasUsed and
 * Global.i_extrasUsed: by ExtraUsed for most colours and inside ActivateExtra for the spearman.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ExtraHandler : MonoBehaviour
{
	public GameObject			go_selectionPrefab;
	public GameObject 			go_hyenaSelectionPrefab;
	public GameObject[]			go_normalPieces;
	public GameObject 			go_extraParent;
	public GameObject			go_soulPrefab;
	/// <summary>
	/// Orbs still in flight, filled by LoadExtra and drained by FixedUpdate; it is created in
	/// Start, so LoadExtra needs Start to have run first.
	/// </summary>
	private List<FlyingSoulObject>	l_souls;
	public GameObject			go_crocExtra01;
	public GameObject 			go_crocExtra02;
	public int 					i_crocExtra01Chance;
	public int 					i_crocExtra02Chance;
	/// <summary>
	/// ExtraReset sets both coordinates to -1, meaning nothing is selected.
	/// </summary>
	private GridPoint			gp_selected = new GridPoint();
	string s_extraInfo = "";
	public float zActiveEffectPosition = -40;
	private static ExtraHandler o_instance;
	public AudioClip ac_lion;
	public AudioClip ac_snake;
	public AudioClip ac_elephant;
	public AudioClip ac_spearman;
	public AudioClip ac_croc;
	public AudioClip ac_hyena;
	public AudioClip ac_giraffe;
	
	/// <summary>
	/// Blocks ActivateExtra from running again while an activation is pending; only ExtraReset
	/// clears it.
	/// </summary>
	private bool b_extraActivated = false;

	/// <summary>
	/// Uses the single AudioSource on this object, so a new clip replaces one still playing;
	/// nothing plays when the global volume is 0 or the clip is unassigned.
	/// </summary>
	void PlaySound(AudioClip ac_sound)
	{
		if (Global.f_soundVolume > 0) {
			if (ac_sound) {
				audio.volume = Global.f_soundVolume;
				audio.clip = ac_sound;
				audio.Play();
			}
		}
	}
	/// <summary>
	/// Returns whichever instance ran Awake last, and null before any has.
	/// </summary>
	public static ExtraHandler Instance {
		get {
			return ExtraHandler.o_instance;
		}
	}
	
	void Awake()
	{
		o_instance = this;
		useGUILayout = false;
	}
	
	void Start () {
		l_souls  = new List<FlyingSoulObject>();
		b_extraActivated = false;
	}

	/// <summary>
	/// The spearman (colour 3) has no case here; it is counted in ActivateExtra instead. Each extra name
	/// is appended once, so i_extrasUsed counts distinct extras, not uses.
	/// </summary>
	public void ExtraUsed(int i_pieceColor)
	{
		// A colour value with no case here plays no sound and records nothing.
		switch (i_pieceColor) {
				
			case (int)PieceColour.Lion:
			{
				PlaySound(ac_lion);
				if (!Global.s_extrasUsed.Contains ("lion")){
					Global.i_extrasUsed++;
					Global.s_extrasUsed+="lion";
				}
				break;
			}
			case (int)PieceColour.Snake:
			{
				PlaySound(ac_snake);
				if (!Global.s_extrasUsed.Contains ("snake")){
					Global.i_extrasUsed++;
					Global.s_extrasUsed+="snake";
				}
				break;
			}
			case (int)PieceColour.Elephant:
			{
				PlaySound(ac_elephant);
				if (!Global.s_extrasUsed.Contains ("elephant")){
					Global.i_extrasUsed++;
					Global.s_extrasUsed+="elephant";
				}
				break;
			}
			case (int)PieceColour.Croc:
			{
				PlaySound(ac_croc);
				if (!Global.s_extrasUsed.Contains ("croc")){
					Global.i_extrasUsed++;
					Global.s_extrasUsed+="croc";
				}
				break;
			}
			case (int)PieceColour.Hyena:
			{
				PlaySound(ac_hyena);
				if (!Global.s_extrasUsed.Contains ("hyena")){
					Global.i_extrasUsed++;
					Global.s_extrasUsed+="hyena";
				}
				break;
			}
			case (int)PieceColour.Giraffe:
			{
				PlaySound(ac_giraffe);
				if (!Global.s_extrasUsed.Contains ("giraffe")){
					Global.i_extrasUsed++;
					Global.s_extrasUsed+="giraffe";
				}
				break;
			}
		}
	}
	
	
	//extras
	public void CreateExtraItems()
	{
		// The count comes from Global.l_extras, but states are read by the same index, so l_states
		// needs at least as many entries.
		for (int i_counter = 0; i_counter < Global.l_extras.Count; i_counter++)
		{
			ExtraState o_state = Global.o_extraLoader.l_states[i_counter];
			
			// The prefab name is the extra's number padded to two digits, so 3 loads
			// Extras/Extra03.
			o_state.go_extra = (GameObject) GameObject.Instantiate(Resources.Load("Extras/Extra" + Global.l_extras[i_counter].ToString("00")));

			o_state.go_extra.transform.parent = go_extraParent.transform;
			o_state.go_extra.transform.localPosition = Vector3.zero;
			o_state.go_extra.transform.localScale = Vector3.one * 17;

			// If several children are named fill, the last one found is kept; if none is, go_fill
			// keeps its earlier value, which the next line relies on.
			foreach(Transform t_child in o_state.go_extra.transform)
			{
				if(t_child.gameObject.name == "fill")
				{
					o_state.go_fill = t_child.gameObject;
				}
			}

			o_state.go_fill.renderer.material.SetFloat("_Cutoff", 1);

			Vector3 v_position = o_state.go_extra.transform.localPosition;

			// Stacks the icons vertically: slot 0 at y 70, slot 2 at y -70, and every other slot
			// stays at the parent's origin.
			switch (i_counter) {
			case 0:
				v_position.y = 70;
				break;
			case 2:
				v_position.y = -70;
				break;
			}

			o_state.go_extra.transform.localPosition = v_position;
		}
	}
	
	public void LoadExtra(Hashtable ah_hash)
	{
		// The hashtable needs "color" as an int matching a PieceColour, "value" as an int and
		// "position" as a Vector3; the unboxing casts throw on other types or missing keys.
		Vector3 v_place = Global.o_extraLoader.GetExtraPosition((PieceColour) ah_hash["color"]);
		
		// A zero result means no extra of this colour is loading, so no orb is spawned.
		if (v_place != Vector3.zero)
		{
			FlyingSoulObject o_object = new FlyingSoulObject();
			
			o_object.f_speed = 50;
			o_object.v_destination = v_place;
			o_object.i_loadValue = (int) ah_hash["value"];
			o_object.o_color = (PieceColour)((int)ah_hash["color"]);
			
			//Instantiating the soul prefab. 
			o_object.go_soul = (GameObject) Instantiate(go_soulPrefab);
			
			Vector3 v_position = (Vector3) ah_hash["position"];
			// Moves the orb one unit toward smaller z, keeping x and y.
			v_position = new Vector3(v_position.x, v_position.y, v_position.z - 1);
			o_object.go_soul.transform.position = v_position;
			o_object.go_soul.transform.localScale = Global.generalScale * 0.6f;
			// Parenting after the position is set keeps the world position just assigned.
			o_object.go_soul.transform.parent = transform;
			
			// Tints the orb's emissive colour by type; a value with no case keeps the prefab's
			// colour.
			switch ((PieceColour)((int)ah_hash["color"])) {
			case PieceColour.Lion:
				o_object.go_soul.renderer.material.SetColor("_EmisColor",Global.c_lion);
				break;
			case PieceColour.Snake:
				o_object.go_soul.renderer.material.SetColor("_EmisColor",Global.c_snake);
				break;
			case PieceColour.Elephant:
				o_object.go_soul.renderer.material.SetColor("_EmisColor",Global.c_elephant);
				break;
			case PieceColour.Spearman:
				o_object.go_soul.renderer.material.SetColor("_EmisColor",Global.c_spearman);
				break;
			case PieceColour.Croc:
				o_object.go_soul.renderer.material.SetColor("_EmisColor",Global.c_croc);
				break;
			case PieceColour.Hyena:
				o_object.go_soul.renderer.material.SetColor("_EmisColor",Global.c_hyena);
				break;
			case PieceColour.Giraffe:
				o_object.go_soul.renderer.material.SetColor("_EmisColor",Global.c_giraffe);
				break;
			}
			
			//Adding the soul to the list of active souls. 
			l_souls.Add(o_object);
		}
	}
	
	void FixedUpdate()
	{
		if(!Board.GamePaused)
		{
			// Only one orb is removed per tick: if several have finished, the highest index wins,
			// and the others are caught on later ticks.
			int i_destroySoul = -1;
			
			for(int i_counter = 0; i_counter < l_souls.Count; i_counter++)
			{
				FlyingSoulObject o_soul = l_souls[i_counter];
				
				Vector3 v_direction = o_soul.v_destination - o_soul.go_soul.transform.position;
	
				// Flattening z keeps both the arrival test and the movement in the x-y plane.
				v_direction.z = 0;

				// An orb also finishes once it is left of its target, so one that overshoots is
				// still removed.
				if(v_direction.magnitude < 1 || o_soul.go_soul.transform.position.x < o_soul.v_destination.x)
				{
					i_destroySoul = i_counter;
				}
				else
				{
					v_direction.Normalize();
					
					bool b_negative = v_direction.y < 0f;
					
					// Squaring the normalized y and restoring its sign shrinks vertical motion
					// against horizontal, curving the path: a direction of (0.8, -0.6) becomes
					// (0.8, -0.36).
					v_direction.y = v_direction.y * v_direction.y;
					
					if(b_negative)
					{
						v_direction.y *= -1;
					}
					
					o_soul.go_soul.transform.Translate(v_direction * Time.deltaTime * o_soul.f_speed);
						
					// Speed grows by itself times the step, so it rises roughly exponentially: at
					// 0.02 s per tick, 50 becomes 51, then 52.02.
					o_soul.f_speed += Time.deltaTime * o_soul.f_speed;

				}
			}
			if(i_destroySoul != -1)
			{
				Destroy(l_souls[i_destroySoul].go_soul);
				l_souls.RemoveAt(i_destroySoul);
			}
		}
	}
	public IEnumerator ActivateExtra(GridPoint agp_point)
	{
		// A special piece, or a pending activation, makes the call do nothing. The guard is set
		// before the state is checked, so for any state other than the spearman it stays set until
		// ExtraReset runs.
		if (!Board.PlayingPieces[agp_point.x,agp_point.y].IsSpecial) {
			if (!b_extraActivated) {
				b_extraActivated = true;
				switch (Global.s_extraState) {
				case "extra_spearman01":

					// Input is blocked here and is not re-enabled anywhere in this method.
					Board.PlayerCanMove = false;
					Board.SpearmanUsed = true;
					PieceColour o_myColor = Board.PlayingPieces[agp_point.x,agp_point.y].Type;
						
					//selectionsounds
					PlaySound(ac_spearman);
		
					// The first pass starts the selection effect on every non-extra piece of the
					// tapped colour, skipping holes and empty cells.
					for (int i_y = 0; i_y < Global.i_rows; i_y++) {
						for (int i_x = 0; i_x < Global.i_columns; i_x++) {
							if (Board.gdesc[i_x,i_y] != (int)TileType.NoTile) {
								if (Board.PlayingPieces[i_x,i_y] != null) {
									if (!Board.PlayingPieces[i_x,i_y].pieceScript.ExtraPiece) {
										if (Board.PlayingPieces[i_x,i_y].Type == o_myColor) {
											Board.PlayingPieces[i_x,i_y].pieceScript.StartCoroutine("SpearmanSelected");
										}
									}
								}
							}
						}
					}
					// The pause lets that effect play before the second pass marks the same pieces
					// as Selected.
					yield return new WaitForSeconds(0.6f);

					for (int i_y = 0; i_y < Global.i_rows; i_y++) {
						for (int i_x = 0; i_x < Global.i_columns; i_x++) {
							if (Board.gdesc[i_x,i_y] != (int)TileType.NoTile) {
								if (Board.PlayingPieces[i_x,i_y] != null) {
									if (!Board.PlayingPieces[i_x,i_y].pieceScript.ExtraPiece) {
										if (Board.PlayingPieces[i_x,i_y].Type == o_myColor) {
											Board.PlayingPieces[i_x,i_y].Selected = true;
										}
									}
								}
							}
						}
					}
					// Clearing the state to "none" means a further tap matches no case and does
					// nothing.
					Board.Instance.RemoveExtraPiece(PieceColour.SpearmanExtra);
		
					Global.s_extraState = "none";
					
					if (!Global.s_extrasUsed.Contains ("spearman")){
						Global.i_extrasUsed++;
						Global.s_extrasUsed+="spearman";
					}
					
					ExtraReset ();	
					
					Achievements.Instance.IncreaseAchievementProgress(15);
					
					// Both flags only move from false to true here.
					if (Global.b_extraUsedOnLocation == false) {
						Global.b_extraUsedOnLocation = true;
					}

					if (Global.b_extraUsedOnLevel == false) {
						Global.b_extraUsedOnLevel = true;
					}



					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Marks up to eight neighbours of the point, each guarded against the board edge; the point
	/// itself is left alone. At corner (0,0) only (1,0), (1,1) and (0,1) pass the checks.
	/// </summary>
	public void InitiateExtra(GridPoint agp_point){
		
		if (agp_point.x > 0 && agp_point.y > 0) {
			MarkPieceForDestroy(new GridPoint(agp_point.x-1,agp_point.y-1));
		}
		if (agp_point.y > 0) {
			MarkPieceForDestroy(new GridPoint(agp_point.x,agp_point.y-1));
		}
		if (agp_point.x < Global.i_columns-1 && agp_point.y > 0) {
			MarkPieceForDestroy(new GridPoint(agp_point.x+1,agp_point.y-1));
		}
		if (agp_point.x < Global.i_columns-1) {
			MarkPieceForDestroy(new GridPoint(agp_point.x+1,agp_point.y));
		}
		if (agp_point.x < Global.i_columns-1 && agp_point.y < Global.i_rows-1) {
			MarkPieceForDestroy(new GridPoint(agp_point.x+1,agp_point.y+1));
		}
		if (agp_point.y < Global.i_rows-1) {
			MarkPieceForDestroy(new GridPoint(agp_point.x,agp_point.y+1));
		}
		if (agp_point.x > 0 && agp_point.y < Global.i_rows-1) {
			MarkPieceForDestroy(new GridPoint(agp_point.x-1,agp_point.y+1));
		}
		if (agp_point.x > 0) {
			MarkPieceForDestroy(new GridPoint(agp_point.x-1,agp_point.y));
		}
	}
	
	private void MarkPieceForDestroy(GridPoint agp_point){
		// Holes and special pieces are skipped. Any other cell is expected to hold a piece.
		if (Board.gdesc[agp_point.x,agp_point.y] != (int)TileType.NoTile) {
			if (!Board.PlayingPieces[agp_point.x,agp_point.y].IsSpecial) {
				Board.PlayingPieces[agp_point.x,agp_point.y].Selected = true;
			}
		}
	}
	
	/// <summary>
	/// Also clears the guard, so ActivateExtra can run again.
	/// </summary>
	public void ExtraReset() {
		gp_selected.x = -1;
		gp_selected.y = -1;
		Board.ActivePiece.x = -1;
		Board.ActivePiece.y = -1;

		b_extraActivated = false;
	}
	/// <summary>
	/// Resets the selection even when no loader exists; with a loader, it destroys each spawned
	/// icon before Erase clears the states.
	/// </summary>
	public void CleanUp()
	{
		ExtraReset();

		if(Global.o_extraLoader != null)
		{
			for(int i_counter = 0; i_counter < Global.o_extraLoader.l_states.Count; i_counter++)
			{
				Destroy(Global.o_extraLoader.l_states[i_counter].go_extra);
			}
			
			Global.o_extraLoader.Erase();
		}
	}
}
