/*
 * Drives a piece that slides along a horizontal track with three stops: a home x and one end stop
 * on each side. Start picks the track and a piece index from the object's tag and the half of the
 * board it starts in. Every frame, Update reports to GameManager whether the piece is at home.
 * After Player calls Activate, the next Update runs StartMovement once. StartMovement raycasts to
 * find blocked sides, then schedules a chain of Invoke steps between centre and ends, each moving
 * Player through UpdatePosition. Deactivate cancels the chain.
 */
using UnityEngine;

public class HorizontalPiece : MonoBehaviour
{
    // Create variables to store the positions of each piece
    private const float BlueX = 3.0f;
    private const float GreenX = 3.0f;
    private const float RedX = 0.0f;
    private const float YellowX = 0.0f;
    private const float BlueOuter = 3.8f;
    private const float BlueInner = 1.8f;
    private const float GreenOuter = 3.8f;
    private const float GreenInner = 1.8f;
    private const float RedOuter = 1.0f;
    private const float YellowOuter = 0.85f;
    /// <summary>
    /// CorrectX is the home x and LeftX and RightX are the end stops, all chosen in Start. Movement
    /// only ever assigns one of these three values. For the upper blue piece they are -3, -3.8 and
    /// -1.8.
    /// </summary>
    private float CorrectX;
    private float LeftX;
    private float RightX;

    //Create variables to store game values
    private int PieceNum;
    /// <summary>
    /// True from Activate until Deactivate, or until movement finds the piece blocked both ways.
    /// Update reads it to decide scoring and whether to start moving.
    /// </summary>
    private bool Active;
    /// <summary>
    /// Limits StartMovement to one call per activation; only Deactivate clears it.
    /// </summary>
    private bool MovementStarted;
    /// <summary>
    /// 1 means heading toward RightX and -1 toward LeftX. It flips at each end and is kept across
    /// activations, since Deactivate does not reset it.
    /// </summary>
    private int MoveDirection = 1;
    /// <summary>
    /// Delay in seconds between consecutive Invoke steps.
    /// </summary>
    private float MoveWait = 1.5f;
    private bool LeftBlocked = false;
    private bool RightBlocked = false;
    private bool BothBlocked = false;

    //Create object to hold reference to the player object
    public GameObject PlayerObject;

    // Start is called before the first frame update
    void Start()
    {
        MoveDirection = 1;
        //Determines the type of piece the gameobject is
        if (transform.tag == "Blue")
        {
            // Pieces are told apart by tag and by starting half. A blue piece above y = 0 gets the
            // left-hand track and one below gets the right-hand track.
            if (transform.position.y > 0)
            {
                CorrectX = -BlueX;
                LeftX = -BlueOuter;
                RightX = -BlueInner;
                PieceNum = 0;
            }
            else
            {
                CorrectX = BlueX;
                LeftX = BlueInner;
                RightX = BlueOuter;
                PieceNum = 1;
            }
        }
        else if (transform.tag == "Green")
        {
            // Green mirrors blue: the upper green piece gets the right-hand track.
            if (transform.position.y > 0)
            {
                CorrectX = GreenX;
                LeftX = GreenInner;
                RightX = GreenOuter;
                PieceNum = 2;
            }
            else
            {
                CorrectX = -GreenX;
                LeftX = -GreenOuter;
                RightX = -GreenInner;
                PieceNum = 3;
            }
        }
        else if (transform.tag == "Red")
        {
            // Red has a single piece, whose track runs from -1 to 1 around x = 0.
            CorrectX = RedX;
            LeftX = -RedOuter;
            RightX = RedOuter;
            PieceNum = 4;
        }
        else
        {
            // Any other tag is treated as yellow, with a track from -0.85 to 0.85. Only the
            // starting half decides between indices 5 and 6.
            CorrectX = YellowX;
            LeftX = -YellowOuter;
            RightX = YellowOuter;
            if (transform.position.y > 0)
            {
                PieceNum = 5;
            }
            else
            {
                PieceNum = 6;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Movement steps assign CorrectX, LeftX or RightX directly, and this exact float
        // comparison relies on that.
        float PieceX = transform.position.x;
        // A resting piece at home sets its GameManager flag. A moving piece passing through home
        // counts as off place, unless it is the last piece left; then its pending steps are
        // cancelled and it stays home.
        if (!Active && PieceX == CorrectX)
        {
            PieceCorrect();
        }
        else if (Active && PieceX == CorrectX && GameManager.PiecesLeft == 1)
        {
            CancelInvoke();
            Active = false;
            PieceCorrect();
        }
        else
        {
            PieceIncorrect();
        }

        // Starts the movement cycle once after Activate. StartMovement only schedules Invokes, so
        // the piece does not move until MoveWait has passed.
        if (Active && !MovementStarted)
        {
            MovementStarted = true;
            StartMovement();   
        }
    }

    /// <summary>
    /// Called by Player when its ray hits this piece. It only sets the flag; the next Update starts
    /// the movement.
    /// </summary>
    public void Activate()
    {
        Active = true;
        Debug.Log("Active Set");
    }

    public void Deactivate()
    {
        // Cancels every pending Invoke on this component, so the step chain stops wherever the
        // piece is. Clearing MovementStarted lets a later Activate start over.
        CancelInvoke();
        Active = false;
        MovementStarted = false;
        Debug.Log("Active End");
    }

    //Run the functions to start moving the piece
    void StartMovement()
    {
        //Paths for LeftX line
        Vector2 RayUp = new Vector2(transform.position.x, transform.position.y + 1.5f);
        // RayUp and RayDown start 1.5 above and below the piece. The red case uses them to find
        // what lies to the left and right in those rows.
        Vector2 RayDown = new Vector2(transform.position.x, transform.position.y - 1.5f);
        // Horizontal rays from the piece itself decide blocking for yellow pieces.
        RaycastHit2D HitLeftDefault = Physics2D.Raycast(transform.position, Vector2.left);
        RaycastHit2D HitRightDefault = Physics2D.Raycast(transform.position, Vector2.right);
        RaycastHit2D HitLeftUp = Physics2D.Raycast(RayUp, Vector2.left);
        RaycastHit2D HitRightUp = Physics2D.Raycast(RayUp, Vector2.right);
        RaycastHit2D HitLeftDown = Physics2D.Raycast(RayDown, Vector2.left);
        RaycastHit2D HitRightDown = Physics2D.Raycast(RayDown, Vector2.right);

        // Vertical rays tell blue and green pieces whether the red piece lies directly above or
        // below them.
        RaycastHit2D HitCheckUp = Physics2D.Raycast(transform.position, Vector2.up);
        RaycastHit2D HitCheckDown = Physics2D.Raycast(transform.position, Vector2.down);

        // Gives Player the piece position at the start of movement, which UpdatePosition later
        // compares against.
        PlayerObject.GetComponent<Player>().SetStartPos(transform.position);

        switch(PieceNum)
        {
            //Blue pieces
            case 0:
                // Upper blue: the left side is never blocked, and the right side is blocked when
                // the ray down hits the red piece.
                LeftBlocked = false;
                if (HitCheckDown.collider.tag == "Red")
                {
                    RightBlocked = true;
                }
                else
                {
                    RightBlocked = false;
                }
                break;
            case 1:
                // Lower blue mirrors case 0 and tests its left side against red above.
                RightBlocked = false;
                if (HitCheckUp.collider.tag == "Red")
                {
                    LeftBlocked = true;
                }
                else
                {
                    LeftBlocked = false;
                }
                break;

            //Green pieces
            case 2:
                // Upper green: the right side is always free, and the left side is blocked when
                // red lies below.
                RightBlocked = false;
                if (HitCheckDown.collider.tag == "Red")
                {
                    LeftBlocked = true;
                }
                else
                {
                    LeftBlocked = false;
                }
                break;
            case 3:
                // Lower green: the left side is always free, and the right side is blocked when
                // red lies above.
                LeftBlocked = false;
                if (HitCheckUp.collider.tag == "Red")
                {
                    RightBlocked = true;
                }
                else
                {
                    RightBlocked = false;
                }
                break;

            //Red piece
            case 4:
                //Checks colliding pieces to find pattern

                float LeftUpX = HitLeftUp.collider.transform.position.x;
                // These are the x positions of whatever the four offset rays hit, left and right
                // in the rows above and below the red piece.
                float LeftDownX = HitLeftDown.collider.transform.position.x;
                float RightUpX = HitRightUp.collider.transform.position.x;
                float RightDownX = HitRightDown.collider.transform.position.x;

                // Red is blocked both ways when any left hit and right hit are at most 6 apart.
                // For example, hits at -3 and 3 are 6 apart and block red, while -3.8 and 3 are
                // 6.8 apart and do not.
                if (Mathf.Abs(LeftUpX - RightUpX) <= 6 || Mathf.Abs(LeftDownX - RightDownX) <= 6 || Mathf.Abs(LeftUpX - RightDownX) <= 6 || Mathf.Abs(LeftDownX - RightUpX) <= 6)
                {
                    BothBlocked = true;
                }
                else
                {
                    BothBlocked = false;
                }

                // Both sides start free, and only the branches below set them; each of those
                // branches requires BothBlocked to be false.
                LeftBlocked = false;
                RightBlocked = false;


                //If left piece
                if (transform.position.x < 0 && !BothBlocked)
                {
                    //If both pieces in specific positiions, block right side
                    if (Mathf.Abs(LeftUpX - RightUpX) == 6.8f || Mathf.Abs(LeftDownX - RightDownX) == 6.8f || Mathf.Abs(LeftUpX - RightDownX) == 6.8f || Mathf.Abs(LeftDownX - RightUpX) == 6.8f)
                    {
                        // With red left of centre (x < 0) and a pair exactly 6.8 apart, the right
                        // side is blocked.
                        RightBlocked = true;
                    }
                    else
                    {
                        RightBlocked = false;
                    }
                }

                //If right piece
                else if (transform.position.x > 0 && !BothBlocked)
                {
                    //If both pieces in specific positiions, block left side
                    if (Mathf.Abs(LeftUpX - RightUpX) == 6.8f || Mathf.Abs(LeftDownX - RightDownX) == 6.8f || Mathf.Abs(LeftUpX - RightDownX) == 6.8f || Mathf.Abs(LeftDownX - RightUpX) == 6.8f)
                    {
                        // The same 6.8 test with red right of centre blocks the left side instead.
                        LeftBlocked = true;
                    }
                    else
                    {
                        LeftBlocked = false;
                    }
                }

                //If in the middle
                else if (transform.position.x == 0 && !BothBlocked)
                {
                    //if pieces in specific positions
                    if (Mathf.Abs(LeftUpX - RightUpX) == 6.8f || Mathf.Abs(LeftDownX - RightDownX) == 6.8f || Mathf.Abs(LeftUpX - RightDownX) == 6.8f || Mathf.Abs(LeftDownX - RightUpX) == 6.8f)
                    {

                        //If top left block or bottom left, block left side
                        if (LeftUpX == -BlueX || LeftDownX == -GreenX)
                        {
                            // From the centre, the blocked side depends on which hit sits at ±3.
                            // An upper-left or lower-left hit at -3 blocks left and is checked
                            // first; otherwise an upper-right or lower-right hit at 3 blocks
                            // right.
                            LeftBlocked = true;
                        }
                        //else if top right block or bottom right, block right side
                        else if (RightUpX == GreenX || RightDownX == BlueX)
                        {
                            RightBlocked = true;
                        }
                    }
                    else
                    {
                        LeftBlocked = false;
                        RightBlocked = false;
                    }
                }                
                break;

            //Yellow pieces
            case 5:
            case 6:
                //Set Yellow LeftBlocked to true if the left ray does not reach the border
                if (HitLeftDefault.collider.tag == "Border")
                {
                    // Yellow is free on a side only when the first thing the ray hits is tagged
                    // Border, so any piece in between blocks that side.
                    LeftBlocked = false;
                }
                else
                {
                    LeftBlocked = true;
                }

                //Set Yellow RightBlocked to true if the right ray does not reach the border
                if (HitRightDefault.collider.tag == "Border")
                {
                    RightBlocked = false;
                }
                else
                {
                    RightBlocked = true;
                }
                break;
            default:
                break;
        }


        //Set BothBlocked to true if the piece cannot move either way
        if (PieceNum != 4)
        {
            // For every piece except red, BothBlocked is recomputed here; red keeps the value from
            // its case. The piece counts as blocked both ways when both sides are blocked, or when
            // one side is blocked while it rests at the opposite end. For example, LeftBlocked at
            // RightX leaves no move, because returning to centre is leftward.
            if (((LeftBlocked && RightBlocked) || (LeftBlocked && transform.position.x == RightX) || (RightBlocked && transform.position.x == LeftX)))
            {
                BothBlocked = true;
            }
            else
            {
                BothBlocked = false;
            }
        }     

        //If the piece is blocked both ways
        if (BothBlocked)
        {
            // A fully blocked piece stops being active without scheduling any step.
            // MovementStarted stays true, so it will not restart until Player deactivates and
            // reactivates it.
            Active = false;
        }

        //Else
        else
        {
            //If moving right
            if (MoveDirection == 1)
            {
                //If standing on border
                if (transform.position.x == LeftX)
                {
                    // At the left end, the first step always goes back to centre.
                    Invoke("LeftToCentre", MoveWait);
                }

                //If moving to border
                else
                {
                    //If blocked on right, go left
                    if (RightBlocked)
                    {
                        // When the right side is blocked, the direction reverses at once and the
                        // piece heads to LeftX instead.
                        MoveDirection = -1;
                        Invoke("CentreToLeft", MoveWait);
                    }
                    //Else go right
                    else
                    {
                        Invoke("CentreToRight", MoveWait);
                    }
                }
            }

            //If moving left
            else
            {
                //If standing on border
                if (transform.position.x == RightX)
                {
                    // Leftward mirror: from the right end go to centre, otherwise go left unless
                    // the left side is blocked.
                    Invoke("RightToCentre", MoveWait);
                }

                //If moving to border
                else
                {
                    //If blocked on left, go right
                    if (LeftBlocked)
                    {
                        MoveDirection = 1;
                        Invoke("CentreToRight", MoveWait);
                    }
                    //Else go left
                    else
                    {
                        Invoke("CentreToLeft", MoveWait);
                    }
                }
            }
        }
    }

    //Finish the moment on either side by moving to the centre
    void LeftToCentre()
    {
        // Each step moves the piece straight to its target and then lets Player follow. The 'H'
        // argument keeps Player from shifting the index.
        transform.position = new Vector2(CorrectX, transform.position.y);
        PlayerObject.GetComponent<Player>().UpdatePosition(PieceNum, transform.position, 'H');
        // From centre the piece keeps heading right, unless the right side is blocked, in which
        // case it turns back left.
        if (RightBlocked)
        {
            MoveDirection *= -1;
            Invoke("CentreToLeft", MoveWait);
        }
        else
        {
            Invoke("CentreToRight", MoveWait);
        }
    }

    void CentreToRight()
    {
        transform.position = new Vector2(RightX, transform.position.y);
        PlayerObject.GetComponent<Player>().UpdatePosition(PieceNum, transform.position, 'H');
        // Reaching an end always reverses direction, and the next step returns to centre. The
        // chain repeats until Deactivate or the last-piece case in Update cancels it.
        MoveDirection *= -1;
        Invoke("RightToCentre", MoveWait);
    }

    void RightToCentre()
    {
        transform.position = new Vector2(CorrectX, transform.position.y);
        PlayerObject.GetComponent<Player>().UpdatePosition(PieceNum, transform.position, 'H');
        // From centre the piece keeps heading left, unless the left side is blocked.
        if (LeftBlocked)
        {
            MoveDirection *= -1;
            Invoke("CentreToRight", MoveWait);
        }
        else
        {
            Invoke("CentreToLeft", MoveWait);
        }
    }

    void CentreToLeft()
    {
        transform.position = new Vector2(LeftX, transform.position.y);
        PlayerObject.GetComponent<Player>().UpdatePosition(PieceNum, transform.position, 'H');
        MoveDirection *= -1;
        Invoke("LeftToCentre", MoveWait);
    }

    /// <summary>
    /// Maps PieceNum to its GameManager flag. Index 6, and any value not listed, sets Yellow2.
    /// </summary>
    void PieceCorrect()
    {
        switch(PieceNum)
        {
            case 0:
                GameManager.Blue1 = true;
                break;
            case 1:
                GameManager.Blue2 = true;
                break;
            case 2:
                GameManager.Green1 = true;
                break;
            case 3:
                GameManager.Green2 = true;
                break;
            case 4:
                GameManager.Red1 = true;
                break;
            case 5:
                GameManager.Yellow1 = true;
                break;
            default:
                GameManager.Yellow2 = true;
                break;
        }
    }

    /// <summary>
    /// Clears the same flag that PieceCorrect sets; Update calls one or the other every frame.
    /// </summary>
    void PieceIncorrect()
    {
        switch (PieceNum)
        {
            case 0:
                GameManager.Blue1 = false;
                break;
            case 1:
                GameManager.Blue2 = false;
                break;
            case 2:
                GameManager.Green1 = false;
                break;
            case 3:
                GameManager.Green2 = false;
                break;
            case 4:
                GameManager.Red1 = false;
                break;
            case 5:
                GameManager.Yellow1 = false;
                break;
            default:
                GameManager.Yellow2 = false;
                break;
        }
    }
}
