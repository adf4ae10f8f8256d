using UnityEngine;
using System.Collections;

public class PieceScript : MonoBehaviour
{
    private GridPoint gp_moved;
    private GridPoint gp_clicked;

    internal TileType	currentStrenght = TileType.TodoNormal;

    public AudioClip moveSound;
    public AudioClip extraSound;
    public bool Active;
    private bool moving;
    private Vector3 destination = Vector3.zero;
    private Vector3 velocity = Vector3.zero;
    private bool b_special;
    public GameObject				go_fadePlane;
    private float					f_alpha;
    private string					s_blinkState;
    private Material				m_fadePlane;
    internal int					i_pieceColor = -1;
    /// <summary>
    /// -1 means the piece is not an extra; Clicked branches on this.
    /// </summary>
    internal int					extraColor = -1;
    private bool					noMatchMove;
    private Vector2					v_noMatchDir;
    private Vector3					v_startPos;
    private string					s_noMatchMoveState="idle";
    private float					f_noMatchMoved;
    private Transform				myTransform;
    private GameObject				go_anim;
    private Animation				o_anim;
    private GameObject				go_lock;
    public GameObject				go_spearManEffect;
    private bool					b_animating;
    private float					f_animCountdown;
    private bool					b_extra;
	
	private void PlaySound(AudioClip ac_sound)
	{
		// Volume is read on every play, so a changed setting applies to the next sound. A zero
		// volume or null clip plays nothing.
		if (Global.f_soundVolume>0.0f && ac_sound != null)
		{
			audio.volume = Global.f_soundVolume;
			audio.clip = ac_sound;
			audio.Play();
		}
	}
    
	internal TileType CurrentStrenght
	{
		set 
        { 
			currentStrenght = value;
	         
	        if(go_lock!=null)
	        {
	            Destroy(go_lock);
	        }

            if (go_spearManEffect!=null && go_spearManEffect.activeSelf)
            {
                go_spearManEffect.SetActive(false);
            }

	        if(currentStrenght==TileType.TodoStrong || currentStrenght==TileType.TodoExtraStrong || currentStrenght==TileType.TodoSuperStrong)
	        {
	            if(go_anim==null)
	            {
	                SetAnim();
	            }
	            
                    switch(currentStrenght)
                    {
                        case TileType.TodoStrong:
	                        go_lock = (GameObject)Instantiate(Resources.Load("lock01"));
	                        break;
                        case TileType.TodoExtraStrong:
	                        go_lock = (GameObject)Instantiate(Resources.Load("lock02"));
	                        break;
                        case TileType.TodoSuperStrong:
	                        go_lock = (GameObject)Instantiate(Resources.Load("lock03"));
	                        break;
	                }
	                
	                go_lock.transform.position = transform.position;
	                go_lock.transform.localScale = transform.localScale;
	                // Parenting to the animated child makes the lock follow its animations. It is
	                // also destroyed with this tile.
	                go_lock.transform.parent = go_anim.transform;
	        }
	        else if(currentStrenght==TileType.ExtraTile || b_extra==true)
	        {
	            // Without a fade plane there is no flash and no sound.
	            if(go_fadePlane!=null)
	            {
					m_fadePlane = go_fadePlane.renderer.material;
					
		            // Flash sets the alpha, then lowers it by 0.09 every 0.03 s: 1.0, 0.91, ...
		            // 0.01, then it stops and hides the plane. That is 12 ticks, about 0.36 s.
		            f_alpha = 1.0f;
		            InvokeRepeating("Flash",0.03f,0.03f);
		            PlayAnim("tile_born");
					PlaySound(extraSound);
				}
			}
		} 
	}
	
	/// <summary>
	/// True while a piece is swap-travelling, wobbling, or within 0.25 s of PlayAnim.
	/// </summary>
	internal bool Moving
	{
		get 
        { return moving || noMatchMove || b_animating; }
	}
	
	internal Transform MyTransform
	{
		get 
        { return myTransform; }
	}
	
	internal bool ExtraPiece
	{
        get 
        { return b_extra; }
        set
        { b_extra = value; }
	}
	
	internal bool Special
	{
		get 
        { return b_special; }
		set	
        { b_special = value; }
	}
	
	// Use this for initialization
	void Start () 
	{
		// MoveTo, PieceMoved and Update use myTransform, so they need Start to have run first.
		myTransform = transform;
		
		SetAnim();
	}

    /// <summary>
    /// Re-enabled tiles start without the spearman selection marker.
    /// </summary>
    void OnEnable()
    {
        if (go_spearManEffect!=null)
        {
            go_spearManEffect.SetActive(false);
        }
    }

    /// <summary>
    /// The random delay and offset stagger the markers across tiles. go_spearManEffect must be
    /// assigned.
    /// </summary>
    public IEnumerator SpearmanSelected()
    {
        // wait for selected delay
        yield return new WaitForSeconds(Random.Range(0, 0.3f));

        // show selected effect
        go_spearManEffect.transform.localPosition = new Vector3(Random.Range(-0.527f, -0.085f), Random.Range(-0.464f, -0.135f), -0.01f);
        go_spearManEffect.SetActive(true);
    }

    void Flash()
    {
        m_fadePlane.SetColor("_Color",new Color(1.0f,1.0f,1.0f,f_alpha));
        f_alpha-=0.09f;
        if(f_alpha<=0.0f)
        {
            CancelInvoke("Flash");
            go_fadePlane.SetActive(false);
        }
    }
    
    /// <summary>
    /// m_fadePlane is only assigned in the CurrentStrenght setter's extra branch, so that must run
    /// before this is called.
    /// </summary>
    public void ExtraActivated(bool ab_value)
    {
        if(ab_value==true)
        {
            f_alpha=0.0f;
	        m_fadePlane.SetColor("_Color",new Color(1.0f,1.0f,1.0f,f_alpha));
			
	        s_blinkState = "up";
			
	        go_fadePlane.SetActive(true);
	        
	        InvokeRepeating("FlashBlink",0.03f,0.03f);
	    }
	    else
	    {
	        CancelInvoke("FlashBlink");
	        
	        go_fadePlane.SetActive(false);
	    }
	}
	
	/// <summary>
	/// Blink cycle: up from 0 by 0.07 until 0.75 or more (11 ticks), down by 0.07 to 0, then a
	/// pause. During the pause f_alpha only counts 0 to 1 by 0.09 (12 ticks, about 0.36 s) and no
	/// colour is set.
	/// </summary>
	void FlashBlink()
	{
		if(s_blinkState=="up")
		{
	        m_fadePlane.SetColor("_Color",new Color(1.0f,1.0f,1.0f,f_alpha));
	        f_alpha+=0.07f;
	        if(f_alpha>=0.75f)
	        {
	            s_blinkState = "down";
	        }
	    }
	    else if(s_blinkState=="down")
	    {
	        m_fadePlane.SetColor("_Color",new Color(1.0f,1.0f,1.0f,f_alpha));
	        f_alpha-=0.07f;
	        if(f_alpha<=0.0f)
	        {
	            f_alpha=0.0f;
	            s_blinkState = "wait";
	        }
	    }
	    else if(s_blinkState=="wait")
	    {
	        f_alpha+=0.09f;
	        if(f_alpha>=1.0f)
	        {
	            f_alpha=0.0f;
	            s_blinkState = "up";
	        }
	    }
	}
	
	/// <summary>
	/// If no animated child is found, this does nothing. Otherwise Moving reports true for 0.25 s,
	/// whatever the clip length.
	/// </summary>
	public void PlayAnim(string as_clip)
	{
		if(go_anim==null || o_anim==null)
		{
			SetAnim();
		}
		
		if(go_anim==null)
        { return; }
		
        o_anim.CrossFade(as_clip,0.1f);
        f_animCountdown = 0.25f;
        b_animating = true;
	}
	
	public void StopAnimHint()
	{
		o_anim["tile_hint"].time = 0.0f;
		o_anim.Sample();
		o_anim.Stop("tile_hint");
	}
	
	/// <summary>
	/// There is no break, so the last matching child wins. Each tile gets its own hint speed
	/// between 0.75 and 1.25, so hints across the board drift out of step.
	/// </summary>
	void SetAnim()
	{
		foreach (Transform t_child in transform) 
		{
			if(t_child.gameObject.name.StartsWith("tile") || t_child.gameObject.name=="map01" || t_child.gameObject.name=="extra" || t_child.gameObject.name=="trophy01" || t_child.gameObject.name=="voodoo")
			{
				go_anim = t_child.gameObject;
				o_anim = go_anim.animation;
				
				// Children without a tile_hint clip are skipped.
				if(o_anim["tile_hint"])
				{
                    o_anim["tile_hint"].speed = Random.Range(0.75f,1.25f);
				}
			}
		}
	}
	
	/// <summary>
	/// Rewind to time 0 and sample before stopping, so the tile shows the clip's first frame
	/// instead of freezing mid-pose.
	/// </summary>
	void ResetAnim(string as_clip)
	{
		o_anim[as_clip].time = 0.0f;
		o_anim.Sample();
		o_anim.Stop(as_clip);
	}
	
	/// <summary>
	/// PlayAnim runs first so o_anim is set before the clip length is read. The object is destroyed
	/// once tile_die would end.
	/// </summary>
	public void Die()
	{
		PlayAnim("tile_die");
		StartCoroutine("DieDelay",o_anim["tile_die"].length);
	}
	
    IEnumerator DieDelay(float af_delay)
    {
        yield return new WaitForSeconds(af_delay);
        Destroy(gameObject);
    }
    
    /// <summary>
    /// Sets only the target; Update does the travel. z stays where it is.
    /// </summary>
    public void MoveTo(int x, int y)
    {
        moving = true;
        destination = new Vector3(GridPositions.GetVector(x, y).x, GridPositions.GetVector(x, y).y, myTransform.position.z);
        
        // if it is special and story mode piece has moved report it to board to enable/disable map
        if(b_special==true && Global.s_gameMode=="story")
        {
            Board.Instance.SpecialPieceMoved(x,y);
        }
    }
    
    /// <summary>
    /// Same as above, but the caller chooses z.
    /// </summary>
    public void MoveTo(int x, int y, float z)
    {
        moving = true;
        destination = new Vector3(GridPositions.GetVector(x, y).x, GridPositions.GetVector(x, y).y, z);
        
        // if it is special and story mode piece has moved report it to board to enable/disable map
        if(b_special==true && Global.s_gameMode=="story")
        {
            Board.Instance.SpecialPieceMoved(x,y);
        }
    }

    /// <summary>
    /// Locked tiles keep their mesh visible.
    /// </summary>
    public void HidePieceMesh()
    {
        if(currentStrenght==TileType.TodoNormal)
        {
            go_anim.SetActive(false);
        }
    }

    /// <summary>
    /// Swipe handler. Locked tiles, an open extra mode, or a piece still moving or wobbling cause
    /// the swipe to be ignored.
    /// </summary>
    public void PieceMoved(string as_direction)
    {
        // if board is not ready to move or piece is moving or piece is nomatch moving then exit from piece move section
        if(Board.PlayerCanMove==false || moving==true || noMatchMove==true || currentStrenght==TileType.TodoExtraStrong || currentStrenght==TileType.TodoStrong || currentStrenght==TileType.TodoSuperStrong || Global.s_extraState!="none")
        {
            return;
        }
        
        // declare temp grid position
        Vector2 v_gpos = new Vector2(-1,-1);
        
        // grab grid position of piece
        gp_moved = GridPositions.GetGridPosition( new Vector2( myTransform.position.x, myTransform.position.y ) );
        
        // if piece moves to left
        if(as_direction=="left")
        {
            // if there is a match
            if(Board.Instance.CheckTileMatchX(gp_moved.x, gp_moved.y, gp_moved.x - 1, gp_moved.y, true) || Board.Instance.CheckTileMatchX(gp_moved.x - 1, gp_moved.y, gp_moved.x, gp_moved.y, true) || Board.Instance.CheckTileMatchY(gp_moved.x, gp_moved.y, gp_moved.x - 1, gp_moved.y, true) || Board.Instance.CheckTileMatchY(gp_moved.x - 1, gp_moved.y, gp_moved.x, gp_moved.y, true))
            {
                // make the active piece to move to left
                MoveTo(gp_moved.x - 1, gp_moved.y);
                
                // arrange board piece grid for active piece
                Board.PlayingPieces[gp_moved.x - 1, gp_moved.y].pieceScript.MoveTo(gp_moved.x,gp_moved.y);
                PlayingPiece o_swap = Board.PlayingPieces[gp_moved.x, gp_moved.y];
                Board.PlayingPieces[gp_moved.x, gp_moved.y] = Board.PlayingPieces[gp_moved.x - 1, gp_moved.y];
                Board.PlayingPieces[gp_moved.x - 1, gp_moved.y] = o_swap;
                
                // reset active piece grid reference
                Board.ActivePiece.x = -1;
                
                // active piece moved so player can not move now
                Board.PlayerCanMove = false;
                
                PlaySound(moveSound);
                return;
            }
            // if no match
            else
            {
                // determine piece grid reference that player moved
                v_gpos = gp_moved + new Vector2(-1,0);
            }
        }
        // if piece moves to right
        else if(as_direction=="right")
        {
            // if there is a match
            if(Board.Instance.CheckTileMatchX(gp_moved.x, gp_moved.y, gp_moved.x + 1, gp_moved.y, true) || Board.Instance.CheckTileMatchX(gp_moved.x + 1, gp_moved.y, gp_moved.x, gp_moved.y, true) || Board.Instance.CheckTileMatchY(gp_moved.x, gp_moved.y, gp_moved.x + 1, gp_moved.y, true) || Board.Instance.CheckTileMatchY(gp_moved.x + 1, gp_moved.y, gp_moved.x, gp_moved.y, true))
            {
                // make the active piece to move to right
                MoveTo(gp_moved.x + 1, gp_moved.y);
                
                // arrange board piece grid for active piece
                Board.PlayingPieces[gp_moved.x + 1, gp_moved.y].pieceScript.MoveTo(gp_moved.x, gp_moved.y);
                PlayingPiece o_swap = Board.PlayingPieces[gp_moved.x, gp_moved.y];
                Board.PlayingPieces[gp_moved.x, gp_moved.y] = Board.PlayingPieces[gp_moved.x + 1, gp_moved.y];
                Board.PlayingPieces[gp_moved.x + 1, gp_moved.y] = o_swap;
                
                // reset active piece grid reference
                Board.ActivePiece.x = -1;
                
                // active piece moved so player can not move now
                Board.PlayerCanMove = false;
                
                PlaySound(moveSound);
                return;
            }
            // if no match
            else
            {
                // determine piece grid reference that player moved
                v_gpos = gp_moved + new Vector2(1,0);
            }
        }
        // if piece moves to up
        else if(as_direction=="up")
        {
            // if there is a match
            if(Board.Instance.CheckTileMatchX(gp_moved.x, gp_moved.y, gp_moved.x, gp_moved.y - 1, true) || Board.Instance.CheckTileMatchX(gp_moved.x, gp_moved.y - 1, gp_moved.x, gp_moved.y, true) || Board.Instance.CheckTileMatchY(gp_moved.x, gp_moved.y, gp_moved.x, gp_moved.y - 1, true) || Board.Instance.CheckTileMatchY(gp_moved.x, gp_moved.y - 1, gp_moved.x, gp_moved.y, true))
            {
                // make the active piece to move up
                MoveTo(gp_moved.x, gp_moved.y - 1);
                
                // arrange board piece grid for active piece
                Board.PlayingPieces[gp_moved.x, gp_moved.y - 1].pieceScript.MoveTo(gp_moved.x, gp_moved.y);
                PlayingPiece o_swap = Board.PlayingPieces[gp_moved.x, gp_moved.y];
                Board.PlayingPieces[gp_moved.x, gp_moved.y] = Board.PlayingPieces[gp_moved.x, gp_moved.y - 1];
                Board.PlayingPieces[gp_moved.x, gp_moved.y - 1] = o_swap;
                
                // reset active piece grid reference
                Board.ActivePiece.x = -1;
                
                // active piece moved so player can not move now
                Board.PlayerCanMove = false;
                
                PlaySound(moveSound);
                return;
            }
            // if no match
            else
            {
                // determine piece grid reference that player moved
                v_gpos = gp_moved + new Vector2(0,-1);
            }
        }
        // if piece moves to down
        else if(as_direction=="down")
        {
            // if there is a match
            if(Board.Instance.CheckTileMatchX(gp_moved.x, gp_moved.y, gp_moved.x, gp_moved.y + 1, true) || Board.Instance.CheckTileMatchX(gp_moved.x, gp_moved.y + 1, gp_moved.x, gp_moved.y, true) || Board.Instance.CheckTileMatchY(gp_moved.x, gp_moved.y, gp_moved.x, gp_moved.y + 1, true) || Board.Instance.CheckTileMatchY(gp_moved.x, gp_moved.y + 1, gp_moved.x, gp_moved.y, true))
            {
                // make the active piece to move down
                MoveTo(gp_moved.x, gp_moved.y + 1);
                
                // arrange board piece grid for active piece
                Board.PlayingPieces[gp_moved.x, gp_moved.y + 1].pieceScript.MoveTo(gp_moved.x,gp_moved.y);
                PlayingPiece o_swap = Board.PlayingPieces[gp_moved.x, gp_moved.y];
                Board.PlayingPieces[gp_moved.x, gp_moved.y] = Board.PlayingPieces[gp_moved.x, gp_moved.y + 1];
                Board.PlayingPieces[gp_moved.x, gp_moved.y + 1] = o_swap;
                
                // reset active piece grid reference
                Board.ActivePiece.x = -1;
                
                // active piece moved so player can not move now
                Board.PlayerCanMove = false;
                
                PlaySound(moveSound);
                return;
            }
            // if no match
            else
            {
                // determine piece grid reference that player moved
                v_gpos = gp_moved + new Vector2(0,1);
            }
        }
        
        // if no match has found then do nomatch move
        if(v_gpos.x!=-1)
        {
            NoMatchMove(new Vector2(gp_moved.x,gp_moved.y),v_gpos);
        }
        
        // give option to player to move again
        Board.ActivePiece.x = -1;
        Board.ActivePiece.y = -1;
    }
    
    /// <summary>
    /// Tap handler. The first tap selects a piece. A second tap on an adjacent piece swaps or
    /// wobbles, and a tap farther away reselects.
    /// </summary>
    public void Clicked()
    {
        // extra mode closed do normal board move
        if(Global.s_extraState=="none")
        {
            // if piece is not an extra
            if(extraColor==-1)
            {
                // if board is not ready to move or piece is moving or piece is nomatch moving then exit from piece move section
                if(Board.PlayerCanMove==false || moving==true || noMatchMove==true || currentStrenght==TileType.TodoExtraStrong || currentStrenght==TileType.TodoStrong || currentStrenght==TileType.TodoSuperStrong)
                {
                    return;
                }
                
                // grab grid position of piece
                gp_clicked = GridPositions.GetGridPosition( new Vector2( myTransform.position.x, myTransform.position.y ) );
                
                // activate piece if there is no active piece
                if ( gp_clicked.x != -1 && Board.ActivePiece.x == -1 )
                {
                    Board.ActivePiece = gp_clicked;
                }
                // if active piece is active move to active piece place, check match
                else if ( gp_clicked.x != -1 )
                {
                    // if player clicked a piece that is not next to the active piece make it the active piece
                    if(Mathf.Abs(gp_clicked-Board.ActivePiece)>1)
                    {
                        Board.ActivePiece = gp_clicked;
                        return;
                    }
                    // if there is a match
                    else if(Board.Instance.CheckTileMatchX(gp_clicked.x, gp_clicked.y, Board.ActivePiece.x, Board.ActivePiece.y, true) || Board.Instance.CheckTileMatchX(Board.ActivePiece.x, Board.ActivePiece.y, gp_clicked.x, gp_clicked.y, true) || Board.Instance.CheckTileMatchY(gp_clicked.x, gp_clicked.y, Board.ActivePiece.x, Board.ActivePiece.y, true) || Board.Instance.CheckTileMatchY(Board.ActivePiece.x, Board.ActivePiece.y, gp_clicked.x, gp_clicked.y, true) )
                    {
                        // move the clicked piece to the active piece place
                        MoveTo( Board.ActivePiece.x, Board.ActivePiece.y );
                        
                        // move pieces to the place the other shaped
                        Board.PlayingPieces[Board.ActivePiece.x, Board.ActivePiece.y].pieceScript.MoveTo(gp_clicked.x,gp_clicked.y);
                        
                        // set the active piece
                        Board.PlayingPieces[gp_clicked.x, gp_clicked.y].Active = true;
                        Board.PlayingPieces[Board.ActivePiece.x, Board.ActivePiece.y].Active = false;
                        
                        // arrange board piece grid for active piece
                        PlayingPiece o_swap = Board.PlayingPieces[gp_clicked.x, gp_clicked.y];
                        Board.PlayingPieces[gp_clicked.x, gp_clicked.y] = Board.PlayingPieces[Board.ActivePiece.x, Board.ActivePiece.y];
                        Board.PlayingPieces[Board.ActivePiece.x, Board.ActivePiece.y] = o_swap;
                        
                        Board.ActivePiece = gp_clicked;
                        
                        // active piece moved so player can not move now
                        Board.PlayerCanMove = false;
                        
                        // reset active piece position
                        Board.ActivePiece.x = -1;
                        
                        PlaySound(moveSound);
                    }
                    // if no match move piece forward and backward
                    else if(new Vector2(gp_clicked.x,gp_clicked.y)!=new Vector2(Board.ActivePiece.x,Board.ActivePiece.y))
                    {
                        NoMatchMove(new Vector2(gp_clicked.x,gp_clicked.y), new Vector2(Board.ActivePiece.x,Board.ActivePiece.y));
                        
                        // reset active piece position
                        Board.ActivePiece.x = -1;
                        Board.ActivePiece.y = -1;
                    }
                }
            }
            // if piece is extra activate cursor
            else
            {
                // if board is ready to play
                if(Board.PlayerCanMove==true && Global.o_extraLoader.Load((PieceColour)(extraColor-(int)PieceColour.LionExtra),0)=="onBoard")
                {
                    // grab grid position of piece
                    gp_clicked = GridPositions.GetGridPosition( new Vector2( myTransform.position.x, myTransform.position.y ) );
                    
                    // activate piece if there is no active piece
                    if ( gp_clicked.x != -1 && Board.ActivePiece.x == -1 )
                    {
                        Board.ActivePiece = gp_clicked;
                    }

                    if(extraColor==(int)PieceColour.SpearmanExtra)
                    {
                        ExtraActivated(true);
                        Global.s_extraState="extra_spearman01";
                    }
                }
            }
        }
        // extra mode opened
        else
        {
            // if it is used extra clict to close the extra mode
            if(extraColor!=-1)
            {
                ExtraActivated(false);
                ExtraHandler.Instance.ExtraReset();
                Global.s_extraState="none";
                Board.PlayerCanMove = true;
            }
            // if it is not an extra activate it
            else if(b_special==false)
            {
                gp_clicked = GridPositions.GetGridPosition( new Vector2( myTransform.position.x, myTransform.position.y ) );
                // This runs on ExtraHandler, so the coroutine is not stopped if this tile is
                // disabled or destroyed.
                ExtraHandler.Instance.StartCoroutine("ActivateExtra",gp_clicked);
            }
        }
    }
	
	/// <summary>
	/// A wobble starts only when this tile is idle. The player is locked out until it ends.
	/// </summary>
	private void NoMatchMove(Vector2 v_pos1, Vector2 v_pos2)
    {
		// if it is not already and nomatchmove and moving, then do nomatchmove
        if(noMatchMove==false && moving==false)
        {
            // set player can move false
            Board.PlayerCanMove = false;

			// Determine the direction to go forward and backward
			v_noMatchDir = v_pos1 - v_pos2;
			
			// invert horizontal direction
			v_noMatchDir.x = v_noMatchDir.x * -1;
			
			// store current local position
			v_startPos = myTransform.localPosition;
			
            // This z offset is applied only to the tile that started the wobble. v_startPos keeps
            // the old z, and the end of the wobble restores it.
            myTransform.localPosition = new Vector3(v_startPos.x,v_startPos.y,v_startPos.z-0.25f);

			// set state and distance for forward movement
			s_noMatchMoveState = "forward";
			f_noMatchMoved = 0.0f;
			noMatchMove = true;

			// Move a colided piece in opisite direction
			if( v_pos2.x>=0.0f && v_pos2.x<Global.i_columns && v_pos2.y>=0.0f && v_pos2.y<Global.i_rows && Board.gdesc[System.Convert.ToInt16(v_pos2.x), System.Convert.ToInt16(v_pos2.y)] != (int)TileType.NoTile && Board.PlayingPieces[System.Convert.ToInt16(v_pos2.x),System.Convert.ToInt16(v_pos2.y)]!=null && Board.PlayingPieces[System.Convert.ToInt16(v_pos2.x),System.Convert.ToInt16(v_pos2.y)].pieceScript)
			{
				Board.PlayingPieces[System.Convert.ToInt16(v_pos2.x),System.Convert.ToInt16(v_pos2.y)].pieceScript.NoMatchMove(v_noMatchDir * -1.0f);
			}
		}
	}
	
	/// <summary>
	/// Wobble started by the other tile. Unlike the private overload, it does not shift z or block
	/// player moves.
	/// </summary>
	public void NoMatchMove(Vector2 av_dir)
	{
        if(noMatchMove==false && moving==false)
        {
			// Determine the direction to go forward and backward
			v_noMatchDir = av_dir;
			
			// store current local position
			v_startPos = myTransform.localPosition;

			// set state and distance for forward movement
			s_noMatchMoveState = "forward";
			f_noMatchMoved = 0.0f;
			noMatchMove = true;
		}
	}

    // Update is called once per frame
    void Update()
    {
        // All travel, countdowns and wobbles freeze while the game is paused.
        if(Board.GamePaused==false)
        {
            if(moving==true)
            {
                velocity = (destination - myTransform.position);

                float dist = velocity.magnitude;

                // The tile snaps to the destination once it is closer than about 0.71
                // (sqrMagnitude 0.5), so it never creeps toward zero distance.
                if( velocity.sqrMagnitude < 0.5f )
                {
                    // stop moving and set tile to the destination
                    moving = false;
                    myTransform.position = destination;
                }
                else
                {
                    // normalize velocity
                    velocity.Normalize();
                    
                    // move tile
                    myTransform.position = myTransform.position + velocity * Time.deltaTime * ( dist / 0.2f );
                }
            }
            
            if(f_animCountdown>0.0f)
            {
                f_animCountdown-=Time.deltaTime;
                if(f_animCountdown<=0.0f)
                {
                    b_animating = false;
                }
            }
            else if(noMatchMove==true)
            {
                f_noMatchMoved+=Time.deltaTime;

                Vector3 v_tmp = myTransform.position;
                // Each leg lasts a little over 0.125 s at 2 * Board.step per second, so the tile
                // leans about a quarter of a step and back.
                v_tmp.x += v_noMatchDir.x * Time.deltaTime * 2.0f * Board.step;
                v_tmp.y += v_noMatchDir.y * Time.deltaTime * 2.0f * Board.step;

                myTransform.position = v_tmp;

                if(f_noMatchMoved>0.125f)
                {
                    if(s_noMatchMoveState=="forward")
                    {
                        v_noMatchDir*=-1.0f;
                        f_noMatchMoved=0.0f;
                        s_noMatchMoveState = "back";
                    }
                    else if(s_noMatchMoveState=="back")
                    {
                        s_noMatchMoveState = "idle";
                        // Snap back to the stored local position so the per-frame drift of the two
                        // legs never adds up across wobbles.
                        myTransform.localPosition = v_startPos;
                        noMatchMove = false;
                        
                        // turn the player control on
                        Board.PlayerCanMove = true;
                    }
                }
            }

            // if it is special and story mode piece map active make the map shake
            if(b_special==true && Global.s_gameMode=="story")
            {
                // Compare the previous and current time so the shake starts only on the frame the
                // timer drops to 3 s or below, and resets only when it rises back above 3 s.
                if(Board.Instance.PrevRemainingTime>3.0f && Board.Instance.RemainingTime<=3.0f)
                {
                    PlayAnim("map_shake");
                }
                else if(Board.Instance.PrevRemainingTime<=3.0f && Board.Instance.RemainingTime>3.0f)
                {
                    ResetAnim("map_shake");
                }
            }
        }
    }
    
    /// <summary>
    /// b_extra is cleared first so the extra fires only once per piece.
    /// </summary>
    public void CheckExtra(GridPoint agp_point)
	{
        if(b_extra==true)
        {
            b_extra = false;

			ExtraHandler.Instance.InitiateExtra(agp_point);
			
			Global.o_extraLoader.ExtraUsed((PieceColour)i_pieceColor);
            ExtraHandler.Instance.ExtraUsed(i_pieceColor);

            // achievement - used an extra
            Achievements.Instance.IncreaseAchievementProgress(12+i_pieceColor);

            // if extra is not used before on location
            if(Global.b_extraUsedOnLocation==false)
            { Global.b_extraUsedOnLocation=true; }

            // if extra is not used before on level
            if(Global.b_extraUsedOnLevel==false)
            { Global.b_extraUsedOnLevel=true; }
        }
    }
}
