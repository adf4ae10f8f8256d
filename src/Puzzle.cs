/*
 * Runs a sliding-tile puzzle on a square grid of Global.i_boardSize per side whose bottom-right
 * slot starts empty. CreateBoard builds the tiles, shuffles them by random legal moves of the
 * empty slot, lays them out and picks the map texture for the current location. During play a
 * single touch goes through StartMove, IwasClicked, Drag and EndMove, which move the string
 * s_moveState among "idle", "hit", "canDrag", "drag" and "locking", and Update animates the
 * "locking" step. SwapItems keeps l_items and i_emptyID in step, and a player's completed move
 * checks for the solved order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Puzzle : MonoBehaviour 
{
	#region public parameters
	public int 			i_randomMoves = 30;
	public float 		f_itemSize = 1.0f;
	public float 		f_itemScale = 1.0f;
	public float 		f_speed = 5.0f;
	public float 		f_screenWidth = 5.0f;
	public GameObject[] go_mapPieces;
	#endregion
	
	public Material 	m_map;
	
	public GameObject	go_mainCamera;
	#region private parameters
	
	private bool 		b_hit = false;
	private bool 		b_touched  = false;
	
	private string 		s_state;
	
	private string 		s_moveState;
	private string 		s_hitName;
	private Vector2		v_mousePosDown;
	private GameObject 	go_itemHit;
	private int 		i_movingID;
	private float 		f_diff;
	private float 		f_timeElapsed;
	private string 		s_direction;
	
	private int i_randomMove;
	private int i_emptyID;
	
	private string 	s_prevDir;
	
	/// <summary>
	/// One holder per slot in row-major order, so index r*size+c is row r, column c; i_emptyID is
	/// the index of the empty holder.
	/// </summary>
	private List<ItemHolder>		l_items;
	#endregion
	#region initialization
	private static Puzzle 			o_instance;
	public static Puzzle Instance
	{
		get
		{
			return o_instance;
		}
	}
	#endregion
	// Use this for initialization
	void Awake()
	{
		o_instance = this;
		useGUILayout = false;
	}
	
	void Start () 
	{
		s_state = "none";
		
		s_moveState = "idle";
		i_movingID = -1;
		
	}
	
	/// <summary>
	/// CleanUp relies on l_items having been built by an earlier CreateBoard.
	/// </summary>
	void RestartGame()
	{
		CleanUp();
		CreateBoard();
	}	
	
	public void Skipped()
	{
		s_state = "gameOver";
	}
	
	public void PausePuzzle(bool ab_value)
	{
		if(ab_value)
			s_state = "paused";
		else
			s_state = "inGame";
	}
	
	#region stuff
	public void CreateBoard()
	{
		b_hit = false;
		
		s_moveState = "idle";
		
		i_movingID = -1;
		
		l_items = new List<ItemHolder>();
		
		for(int r=0; r<Global.i_boardSize; r++)
		{
			for(int c=0; c<Global.i_boardSize; c++)
			{
				//create the ItemHolder
				ItemHolder anItem = new ItemHolder(r*Global.i_boardSize+c);
				
				// The last slot (index 8 on a 3x3 board) gets no piece and starts empty; every
				// other slot instantiates the go_mapPieces entry at its own index.
				if(r == Global.i_boardSize-1 && c == Global.i_boardSize-1)
				{
					anItem.b_isEmpty = true;
				}
				else
				{
					anItem.go_item = (GameObject)Instantiate(go_mapPieces[r*Global.i_boardSize+c]);
					anItem.go_item.name = "BoardItem_"+(r*Global.i_boardSize+c);
					anItem.t_itemTransform = anItem.go_item.transform;
					anItem.t_itemTransform.parent = this.transform;
					anItem.t_itemTransform.localScale = new Vector3(f_itemScale,f_itemScale,f_itemScale);
					anItem.go_item.SendMessage("SetNum",anItem.i_num);
				}
				
				l_items.Add(anItem);
			}
		}
		
		i_emptyID = l_items.Count-1;
		
		i_randomMove = i_randomMoves;
		s_prevDir = string.Empty;
		
		// Shuffling only moves the empty slot by legal moves, so the board stays solvable; pieces
		// are positioned afterwards from their final slots.
		DoTheRandom();
		
		for(int r=0; r<Global.i_boardSize; r++)
		{
			for(int c=0; c<Global.i_boardSize; c++)
			{
				ItemHolder anItem = l_items[r*Global.i_boardSize+c];
				
				if(!anItem.b_isEmpty)
				{
					Vector3 pos = anItem.t_itemTransform.localPosition;
						// Rows run down the -y axis: with size and scale 1, row 2, column 1 sits
						// at (1, -2).
						pos.x = c*(f_itemSize*f_itemScale);
						pos.y = -r*(f_itemSize*f_itemScale);
					
					anItem.t_itemTransform.localPosition = pos;
				}
			}
		}
		
		// Locations 2 to 5 load their own map; 1 and any other value load the case-1 map.
		switch(Global.i_currLocation)
		{
			case 1:
			default:
			m_map.SetTexture("_MainTex", (Texture)Resources.Load("Maps/map_comore"));
			break;
			
			case 2:
			m_map.SetTexture("_MainTex", (Texture)Resources.Load("Maps/map_malawi"));
			break;
			
			case 3:
			m_map.SetTexture("_MainTex", (Texture)Resources.Load("Maps/map_kongo"));
			break;
			
			case 4:
			m_map.SetTexture("_MainTex", (Texture)Resources.Load("Maps/map_senegal"));
			break;
			
			case 5:
			m_map.SetTexture("_MainTex", (Texture)Resources.Load("Maps/map_mali"));
			break;
		}
		
		s_state = "inGame";
		StartCoroutine("PuzzleTutorialDelay");
	}
	
	IEnumerator PuzzleTutorialDelay()
	{
		yield return new WaitForSeconds(1.0f);
		Tutorial.Instance.AddTutorial(TutorialType.Puzzle);
	}
	
	// Update is called once per frame
	void Update() 
	{
		switch(s_state)
		{
		case "inGame":	
		
			// Only a single touch drives moves; with no touches or several, any move under way is
			// ended.
			if(Input.touchCount == 1)
			{
				foreach(Touch tap in Input.touches)
				{
					if(tap.phase == TouchPhase.Began)
					{
						// b_touched ignores further Began phases until the touch ends.
						if(!b_touched && s_moveState == "idle")
						{
							b_touched = true;
							StartMove(tap.position);
						}
					}
					else if(tap.phase == TouchPhase.Stationary || tap.phase == TouchPhase.Moved)
					{
						if(b_hit && (s_moveState == "canDrag" || s_moveState == "drag"))
							Drag(tap.position);
					}
					else if(tap.phase == TouchPhase.Canceled || tap.phase == TouchPhase.Ended)
					{
						b_touched = false;
						EndMove();
					}
				}
			}
			else
			{
				if(s_moveState != "idle")
					EndMove();
			}
			
			// EndMove sets "locking"; each frame slides the tile f_speed units per second along
			// v_dir and adds the step to v_moved.
			if(s_moveState == "locking")
			{
				if(i_movingID > -1)
				{
					ItemHolder anItem = l_items[i_movingID];
					
					Vector2 v_step = Time.deltaTime*f_speed*anItem.v_dir;
					anItem.v_moved += v_step;
					
					Vector3 pos = anItem.t_itemTransform.position;
					pos.x += v_step.x;
					pos.y += v_step.y;
					
					anItem.t_itemTransform.position = pos;
					
					if(!anItem.b_forward)
					{
						// Sliding back, v_dir was reversed so v_moved shrinks; within a tenth of a
						// tile (0.1 at size and scale 1) the tile snaps to its start without a
						// swap.
						if(anItem.v_moved.magnitude <= f_itemSize*f_itemScale/10)
						{
							anItem.t_itemTransform.position = anItem.v_prevPos;
							
							anItem.Arrived();
							
							b_hit = false;
							s_moveState = "idle";
							i_movingID = -1;
						}
					}
					else
					{
						// After a full tile it snaps exactly one tile from its start, swaps with
						// the empty slot and checks for a win.
						if(anItem.v_moved.magnitude >= f_itemSize*f_itemScale)
						{
							pos = anItem.v_prevPos;
							pos.x += anItem.v_dir.x*(f_itemSize*f_itemScale);
							pos.y += anItem.v_dir.y*(f_itemSize*f_itemScale);
							
							anItem.t_itemTransform.position = pos;
							
							anItem.Arrived();
							SwapItems(i_movingID, i_emptyID,true );
							
							b_hit = false;
							s_moveState = "idle";
							i_movingID = -1;
						}
					}
				}
			}
			
			break;
		}
		
	}
	
	/// <summary>
	/// Moves the empty slot once at random, then recurses while i_randomMove stays positive, so it
	/// makes at least one move and the recursion depth equals the number of moves.
	/// </summary>
	void DoTheRandom()
	{
		int emptyRow = i_emptyID/Global.i_boardSize;
		int emptyCol = i_emptyID-emptyRow*Global.i_boardSize;
		
		string[]  dirs;
		
		// Only directions that keep the empty slot on the board; on a 3x3 board, index 4 (row 1,
		// column 1) allows all four.
		if(emptyRow == 0 && emptyCol == 0)
			dirs = new string[]{"down","right"};
		else if(emptyRow == Global.i_boardSize-1 && emptyCol == 0)
			dirs = new string[]{"up","right"};
		else if(emptyRow == Global.i_boardSize-1 && emptyCol == Global.i_boardSize-1)
			dirs = new string[]{"up", "left"};
		else if(emptyRow == 0 && emptyCol == Global.i_boardSize-1)
			dirs = new string[]{"down", "left"};
		else if(emptyCol == 0)
			dirs = new string[]{"down","right", "up"};
		else if(emptyRow == Global.i_boardSize-1) 
			dirs = new string[]{"left", "right","up"};
		else if(emptyCol == Global.i_boardSize-1)
			dirs = new string[]{"down","left", "up"};
		else if(emptyRow == 0)
			dirs = new string[]{"down","right","left"};
		else
			dirs = new string[]{"down","right", "up", "left"};
		
		string dir = GetRandomDirection(dirs);
		s_prevDir = dir;
		
		// A direction says where the empty slot goes: "up" swaps it with the tile one row above.
		switch(dir)
		{
			case "left":
				SwapItems(i_emptyID-1, i_emptyID, false);
				break;
			
			case "right":
				SwapItems(i_emptyID+1, i_emptyID, false);
				break;
			
			case "up":
				SwapItems(i_emptyID-Global.i_boardSize, i_emptyID, false);
				break;
				
			case "down":
				SwapItems(i_emptyID+Global.i_boardSize, i_emptyID, false);
				break;
		}
		
		i_randomMove--;
		
		if(i_randomMove>0)
			DoTheRandom();
	}
	
	/// <summary>
	/// Redraws while the pick reverses s_prevDir, so the shuffle never undoes its last move; each
	/// list has at least two entries and at most one is the reverse, so the loop ends.
	/// </summary>
	string GetRandomDirection(string[] as_dirs)
	{
		string s_ret = string.Empty;
		
		bool b_loop = true;
		
		while(b_loop)
		{
			s_ret = as_dirs[Random.Range(0, as_dirs.Length)];
		
			if((s_prevDir == "down" && s_ret == "up") ||
				(s_prevDir == "up" && s_ret == "down") ||
				(s_prevDir == "left" && s_ret == "right") ||
				(s_prevDir == "right" && s_ret == "left"))
				b_loop = true;
			else
				b_loop = false;
		}
		
		return s_ret;
	}
	
	/// <summary>
	/// Callers pass the tile's index as ai_idx1 and i_emptyID as ai_idx2, so the empty holder moves
	/// to ai_idx1 and i_emptyID follows it; the shuffle passes false so it never triggers a win.
	/// </summary>
	void SwapItems(int ai_idx1, int ai_idx2, bool check)
	{
		// The tile's new slot gets a clone rather than the shared holder.
		ItemHolder aTmp = l_items[ai_idx1].Clone();
		
		l_items[ai_idx1] = l_items[ai_idx2];
		l_items[ai_idx2] = aTmp;
		
		i_emptyID = ai_idx1;
		
		
		if(check)
			CheckSuccess();
	}

	/// <summary>
	/// Solved means every holder's i_num equals its slot index, so the empty holder must also be
	/// back in the last slot.
	/// </summary>
	void CheckSuccess()
	{
		for(int i=0; i<l_items.Count; i++)
		{
			if(l_items[i].i_num != i)
			{
				return;
			}
		}
		
		s_state = "gameOver";
		
		GameMenu.Instance.PuzzleCompleted();
	}
	
	#endregion
	#region dragging system
	/// <summary>
	/// Only a ray hit on an object whose name starts with "BoardItem_" reaches "hit", which
	/// IwasClicked requires; a miss returns to "idle".
	/// </summary>
	void StartMove(Vector2 av_input)
	{
		s_moveState = "start";
		
		Ray ray = go_mainCamera.camera.ScreenPointToRay(new Vector3(av_input.x, av_input.y, 0)); 
      	RaycastHit hit;
		
		hit = new RaycastHit();
		
		if (Physics.Raycast(ray, out hit)) 
        {
			s_hitName = hit.transform.gameObject.name;
			
			if(s_hitName.StartsWith("BoardItem_"))
			{
				s_moveState = "hit";
				v_mousePosDown = av_input;
				go_itemHit = hit.transform.gameObject;
				
				go_itemHit.SendMessage("ItemClicked");
			}
			else
			{
				s_moveState = "idle";
			}
		}
		else
		{
			s_moveState = "idle";
		}
	}
	
	/// <summary>
	/// Acts only in "hit", which StartMove sets just before sending ItemClicked; a move is allowed
	/// only into an adjacent empty slot.
	/// </summary>
	public void IwasClicked(int ai_num)
	{
		if(s_moveState != "hit")
			return;
		
		int  i, col, row;
		
		int i_idx = -1;
		
		bool b_found = false;
		
		ItemHolder anItem = null;
		
		for(i=0; i<l_items.Count; i++)
		{
			if(l_items[i].i_num == ai_num)
			{
				i_idx = i;
				anItem = l_items[i];
			}
		}
		
		if(anItem != null)
		{		
			row = i_idx/Global.i_boardSize;
			col = i_idx-row*Global.i_boardSize;
			
			// The column test stops row wraparound: on a 3x3 board, index 2 comes just before
			// index 3 but ends the row above.
			if(i_emptyID == i_idx-1  && (col) != 0) //left
			{
				anItem.v_dir = new Vector2(-1.0f,0.0f);
				b_found = true;
				s_direction = "left";
			}
			else if(i_emptyID == i_idx+1 && (col) != Global.i_boardSize-1) //right
			{
				anItem.v_dir = new Vector2(1.0f,0.0f);
				b_found = true;
				s_direction = "right";
			}
			else if(i_emptyID == i_idx-Global.i_boardSize) //up
			{
				// Up is +y because rows are laid out along -y.
				anItem.v_dir = new Vector2(0.0f,1.0f);
				b_found = true;
				s_direction = "up";
			}
			else if(i_emptyID == i_idx+Global.i_boardSize) //down
			{
				anItem.v_dir = new Vector2(0.0f,-1.0f);
				b_found = true;
				s_direction = "down";
			}
			
			if(b_found)
			{
				i_movingID = i_idx;
			
				// Drag offsets from this start position and the locking step snaps back to it; the
				// timer feeds EndMove's slow-release test.
				anItem.v_prevPos = anItem.t_itemTransform.position;
				
				f_timeElapsed = 0; 
				s_moveState = "canDrag";
				b_hit = true;
			}
			else
			{
				s_moveState = "idle";
				b_hit = false;
			}
		}
	}
	
	void Drag(Vector2 av_input)
	{
		if(i_movingID > -1)
		{
			ItemHolder anItem = l_items[i_movingID];
			
			Vector3 pos = anItem.v_prevPos;
			
			s_moveState = "drag";
			
			if(s_direction == "left" || s_direction == "right")
			{
				// Pixels from the touch-down point become world units via
				// f_screenWidth/Screen.width, then are clamped between zero and one tile in the
				// allowed direction. Example: width 1000, f_screenWidth 5, -100 px gives -0.5,
				// kept for "left", zeroed for "right".
				f_diff =  (av_input.x-v_mousePosDown.x)*(f_screenWidth/Screen.width);
				
				if(s_direction == "left")
				{
					if(f_diff > 0)
						f_diff = 0;
					
					if(f_diff<-f_itemSize*f_itemScale)
						f_diff = -f_itemSize*f_itemScale;
				}
				
				if(s_direction == "right")
				{
					if(f_diff < 0)
						f_diff = 0;
					
					if(f_diff > f_itemSize*f_itemScale)
						f_diff = f_itemSize*f_itemScale;
				}
				
				anItem.v_moved.x = f_diff;
				
				pos.x += f_diff;
			}
			else 
			{
				// Vertical drags use the same width-based scale.
				f_diff =  (av_input.y-v_mousePosDown.y)*(f_screenWidth/Screen.width);
				
				if(s_direction == "down")
				{
					if(f_diff > 0)
						f_diff = 0;
					
					if(f_diff<-f_itemSize*f_itemScale)
						f_diff = -f_itemSize*f_itemScale;
				}
				
				if(s_direction == "up")
				{
					if(f_diff < 0)
						f_diff = 0;
					
					if(f_diff > f_itemSize*f_itemScale)
					{
						f_diff = f_itemSize*f_itemScale;
					}
				}
				
				anItem.v_moved.y = f_diff;

				pos.y += f_diff;
			}
			
			anItem.t_itemTransform.position = pos;
			
			f_timeElapsed += Time.deltaTime;
		}
		
	}
	
	void EndMove()
	{
		// Skips a move that is already settling so its animation is not restarted.
		if(s_moveState != "locking" && s_moveState != "endMove")
		{
			if(i_movingID > -1)
			{
				s_moveState = "endMove";
				
				ItemHolder anItem = l_items[i_movingID];
				
				// A partial drag is finished by animation: a slow release (over 0.2 s of dragging)
				// at half a tile or less slides back, otherwise the tile completes. With tile 1:
				// 0.3 after 0.5 s goes back, while 0.3 after 0.1 s or 0.7 goes forward.
				if(anItem.v_moved.magnitude != 0 && anItem.v_moved.magnitude != f_itemSize*f_itemScale)
				{
					if(f_timeElapsed > 0.2f && anItem.v_moved.magnitude <= f_itemSize*f_itemScale/2)
					{
						anItem.v_dir *= -1;
						anItem.b_forward = false;
					}
					else
					{
						anItem.b_forward = true;
					}
					s_moveState = "locking";
				}
				else
				{
					// A full tile swaps at once; zero movement just releases the tile.
					if(anItem.v_moved.magnitude != 0)
					{
						SwapItems(i_movingID,i_emptyID,true);
					}
					
					anItem.Arrived();
					
					b_hit = false;
					s_moveState = "idle";
					i_movingID = -1;
				}
			}
		}
	}
	
	#endregion
	
	/// <summary>
	/// Sets state "none" so Update ignores input until the next CreateBoard, then frees assets no
	/// longer referenced.
	/// </summary>
	public void CleanUp()
	{	
		for(int i=0; i<l_items.Count; i++)
		{
			Destroy(l_items[i].go_item);
		}
		
		l_items.Clear();
		
		s_moveState = "idle";
		s_state = "none";
		
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Skips the empty slot, which has no piece.
	/// </summary>
	void UpdateBoardItems()
	{
		for(int i=0; i<l_items.Count; i++)
		{
			if(l_items[i].go_item)
			{
				l_items[i].go_item.SendMessage("UpdateItem");
			}
		}
	}
}
