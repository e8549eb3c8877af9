/*
 * Turns arrow-key presses into grabbing puzzle pieces and keeps the player attached to the grabbed
 * piece. Each press casts a ray from the player, and the tag of the first collider hit picks a
 * handler. If the press direction suits that colour, the handler deactivates the previously
 * grabbed piece, snaps the player beside the new one and activates it. The active piece calls
 * SetStartPos when its movement begins and UpdatePosition after each step, and these calls
 * reposition the player. FirstHit, PreviousHit, RefPos, PlayerEntryY and the pushed flags carry
 * state between calls.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    //Create variables to store player state and reference positions
    private bool FirstHit = true;
    private bool GotInput;
    /// <summary>
    /// Player y right after grabbing a pink piece. UpdatePosition matches it exactly against 2.15,
    /// 1.15, 0, -1.15 and -2.15.
    /// </summary>
    private float PlayerEntryY;
    /// <summary>
    /// Set when pink movement pins the player at the top or bottom row from index 0 or 4. They
    /// shift later index 0 or 4 calculations one row inward, and PinkHit resets both.
    /// </summary>
    private bool BeenPushedUp;
    private bool BeenPushedDown;
    /// <summary>
    /// Direction of the latest key press, read by the hit handlers to accept or reject a hit.
    /// </summary>
    private Vector2 RayDirection;
    /// <summary>
    /// Position of the active piece when its movement began, as given to SetStartPos.
    /// </summary>
    private Vector2 RefPos;
    /// <summary>
    /// The previously accepted hit, kept so its piece can be deactivated when another piece is
    /// grabbed.
    /// </summary>
    private RaycastHit2D PreviousHit;
    private RaycastHit2D Hit;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Reset each frame, so handlers only run in the frame a key goes down.
        RayDirection = new Vector2(0.0f, 0.0f);
        string HitType = "";
        GotInput = false;

        //If Up key pressed
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            // The checks run in order, so if several arrow keys go down in one frame, the last one
            // checked, right, wins.
            RayDirection = Vector2.up;
            GotInput = true;
        }

        //If Down key pressed
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            RayDirection = Vector2.down;
            GotInput = true;
        }

        //If Left key pressed
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            RayDirection = Vector2.left;
            GotInput = true;
        }

        //If Right key pressed
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            RayDirection = Vector2.right;
            GotInput = true;
        }

        //If any key pressed
        if (GotInput)
        {
            //Cast ray in RayDirection
            Hit = Physics2D.Raycast(transform.position, RayDirection);

            //Run the function for the gameobject the ray hits, if any
            if (Hit.collider != null)
            {
                // With no collider hit, HitType stays empty and no handler runs; tags other than
                // the five colours are ignored as well.
                HitType = Hit.collider.tag;
            }
            if (HitType == "Blue")
            {
                BlueHit();
            }
            else if (HitType == "Green")
            {
                GreenHit();
            }
            else if (HitType == "Red")
            {
                RedHit();
            }
            else if (HitType == "Yellow")
            {
                YellowHit();
            }
            else if (HitType == "Pink")
            {
                PinkHit();
            }
        }
    }

    /// <summary>
    /// Called by a piece as its movement starts.
    /// </summary>
    public void SetStartPos(Vector2 StartPos)
    {
        RefPos = StartPos;
    }

    /// <summary>
    /// Called by a moving piece after every step to carry the player along. Vertical pieces pass
    /// 'V' and have 7 added to their index, so pink 0 and 1 become 7 and 8 and do not clash with
    /// horizontal indices.
    /// </summary>
    public void UpdatePosition(int PieceNo, Vector2 PiecePos, char ScriptType)
    {
        if (ScriptType == 'V')
        {
            PieceNo = PieceNo + 7;
        }

        float RefX = RefPos.x;
        float RefY = RefPos.y;
        float PieceX = PiecePos.x;
        float PieceY = PiecePos.y;
        float PlayerX = transform.position.x;
        float NewY = 0.0f;
        int CurYIndex = 0;


        switch(PieceNo)
        {
            //Blue Pieces
            case 0:
                // Blue and green offsets match BlueHit and GreenHit, so the player keeps the same
                // spot beside the moving piece. For example, upper blue at -3.8 puts the player at
                // (-5.5, 1.15).
                transform.position = new Vector2(PieceX - 1.7f, 1.15f);
                break;
            case 1:
                transform.position = new Vector2(PieceX + 1.7f, -1.15f);
                break;

            //Green Pieces
            case 2:
                transform.position = new Vector2(PieceX + 1.7f, 1.15f);
                break;
            case 3:
                transform.position = new Vector2(PieceX - 1.7f, -1.15f);
                break;
            //Red Piece
            case 4:
                //If started on left
                if (PlayerX < RefX)
                {
                    transform.position = new Vector2(PieceX - 3.75f, 0);
                }
                //Else go on right
                else
                {
                    transform.position = new Vector2(PieceX + 3.75f, 0);
                }
                break;

            //Pink Pieces
            case 7:
            case 8:
                //Determine the current index of Ys
                //above
                if (PlayerEntryY == 2.15f)
                {
                    if (RefY == 0.9f)
                    {
                        CurYIndex = 1;
                    }
                    else if (RefY == 0.0f)
                    {
                        CurYIndex = 0;
                    }
                }

                //above pink, below yellow
                else if (PlayerEntryY == 1.15f)
                {
                    if (RefY == 0.9f)
                    {
                        CurYIndex = 2;
                    }
                    else if (RefY == 0.0f)
                    {
                        CurYIndex = 1;
                    }
                    else
                    {
                        CurYIndex = 0;
                    }
                }
                
                //below yellow, above green
                else if (PlayerEntryY == 0.0f)
                {
                    if (RefY == 0.9f)
                    {
                        CurYIndex = 3;
                    }
                    else if (RefY == 0.0f)
                    {
                        CurYIndex = 2;
                    }
                    else
                    {
                        CurYIndex = 1;
                    }
                }

                //below green, above blue
                else if (PlayerEntryY == -1.15f)
                {
                    if (RefY == 0.9f)
                    {
                        CurYIndex = 4;
                    }
                    else if (RefY == 0.0f)
                    {
                        CurYIndex = 3;
                    }
                    else
                    {
                        CurYIndex = 2;
                    }
                }

                //Below blue
                else if (PlayerEntryY == -2.15f)
                {
                    if (RefY == 0.0f)
                    {
                        CurYIndex = 4;
                    }
                    else if (RefY == -0.9f)
                    {
                        CurYIndex = 3;
                    }
                }

                //Determine new Y using current values
                //Normal movement up
                if (BeenPushedDown && CurYIndex == 0)
                {
                    CurYIndex = 1;
                }

                //Normal movement down
                if (BeenPushedUp && CurYIndex == 4)
                {
                    CurYIndex = 3;
                }
                // The new row follows the piece. For index 2, a piece at 0.9 puts the player at
                // 1.15, a piece at 0 keeps it at 0, and a piece at -0.9 gives -1.15.
                switch (CurYIndex)
                {
                    //If above yellow start at top and go down
                    case 0:
                        //Check top pink piece
                        if (PieceY == 0.9f)
                        {
                            // The top row cannot go higher, so the player stays at 2.15 and the
                            // flag makes later calls use index 1.
                            NewY = 2.15f;
                            BeenPushedDown = true;
                        }
                        else if (PieceY == 0.0f)
                        {
                            NewY = 2.15f;
                        }
                        else
                        {
                            NewY = 1.15f;
                        }
                        break;

                    //If above pink, below yellow
                    case 1:
                        if (PieceY == 0.9f)
                        {
                            NewY = 2.15f;
                        }
                        else if (PieceY == 0.0f)
                        {
                            NewY = 1.15f;
                        }
                        else
                        {
                            NewY = 0.0f;
                        }
                        break;

                    //Below pink, below yellow
                    case 2:
                        if (PieceY == 0.9f)
                        {
                            NewY = 1.15f;
                        }
                        else if (PieceY == 0.0f)
                        {
                            NewY = 0.0f;
                        }
                        else
                        {
                            NewY = -1.15f;
                        }
                        break;

                    //Below yellow, above blue
                    case 3:
                        if (PieceY == 0.9f)
                        {
                            NewY = 0.0f;
                        }
                        else if (PieceY == 0.0f)
                        {
                            NewY = -1.15f;
                        }
                        else
                        {
                            NewY = -2.15f;
                        }
                        break;

                    //Below blue
                    case 4:
                        if (PieceY == 0.9f)
                        {
                            NewY = -1.15f;
                        }
                        else if (PieceY == 0.0f)
                        {
                            NewY = -2.15f;
                        }
                        else
                        {
                            // Bottom-row counterpart of the index 0 case, setting BeenPushedUp.
                            NewY = -2.15f;
                            BeenPushedUp = true;
                        }
                        break;
                }

                //Set new position
                transform.position = new Vector2(PlayerX, NewY);
                break;

            //Default case
            default:
                // Yellow indices 5 and 6, and any other index, leave the player where it is.
                return;
        }

        //End of function
    }

    //When a blue peice is hit
    void BlueHit()
    {
        // Blue, green, red and pink accept only left or right presses; yellow accepts only up or
        // down.
        if (RayDirection != Vector2.up && RayDirection != Vector2.down)
        {
            //If not first hit, disable previous hit
            if (!FirstHit)
            {
                // PreviousHit may hold a horizontal or a vertical piece. If it is the same piece
                // as Hit, it is deactivated here and reactivated below, which restarts its
                // movement from where it stands.
                if (PreviousHit.transform.GetComponent<HorizontalPiece>() != null)
                {
                    PreviousHit.transform.GetComponent<HorizontalPiece>().Deactivate();
                }
                else
                {
                    PreviousHit.transform.GetComponent<VerticalPiece>().Deactivate();
                }
            }

            //Set the position and movement of player
            FirstHit = false;
            PreviousHit = Hit;
            
            // Upper blue puts the player 1.7 left of the piece at y 1.15, and lower blue 1.7 right
            // at -1.15, the same as UpdatePosition cases 0 and 1.
            float PieceX = Hit.transform.position.x;
            if (Hit.transform.position.y > 0)
            {
                transform.position = new Vector2(PieceX - 1.7f, 1.15f);
            }
            else
            {
                transform.position = new Vector2(PieceX + 1.7f, -1.15f);
            }

            //Set the piece to active
            Hit.transform.GetComponent<HorizontalPiece>().Activate();
        }
    }

    void GreenHit()
    {
        if (RayDirection != Vector2.up && RayDirection != Vector2.down)
        {
            //If not first hit, disable previous hit
            if (!FirstHit)
            {
                if (PreviousHit.transform.GetComponent<HorizontalPiece>() != null)
                {
                    PreviousHit.transform.GetComponent<HorizontalPiece>().Deactivate();
                }
                else
                {
                    PreviousHit.transform.GetComponent<VerticalPiece>().Deactivate();
                }
            }

            //Set the position and movement of player
            FirstHit = false;
            PreviousHit = Hit;

            float PieceX = Hit.transform.position.x;
            // Green mirrors blue: for the upper green piece the player goes on its right.
            if (Hit.transform.position.y > 0)
            {
                transform.position = new Vector2(PieceX + 1.7f, 1.15f);
            }
            else
            {
                transform.position = new Vector2(PieceX - 1.7f, -1.15f);
            }

            //Set the piece to active
            Hit.transform.GetComponent<HorizontalPiece>().Activate();
        }
    }

    void RedHit()
    {
        if (RayDirection != Vector2.up && RayDirection != Vector2.down)
        {
            //If not first hit, disable previous hit
            if (!FirstHit)
            {
                if (PreviousHit.transform.GetComponent<HorizontalPiece>() != null)
                {
                    PreviousHit.transform.GetComponent<HorizontalPiece>().Deactivate();
                }
                else
                {
                    PreviousHit.transform.GetComponent<VerticalPiece>().Deactivate();
                }
            }

            //Set the position and movement of player
            FirstHit = false;
            PreviousHit = Hit;

            float PieceX = Hit.transform.position.x;
            // A rightward ray puts the player 3.75 left of the piece, on the side the ray came
            // from; a leftward ray puts it 3.75 right.
            if (RayDirection == Vector2.right)
            {
                transform.position = new Vector2(PieceX - 3.75f, 0);
            }
            else
            {
                transform.position = new Vector2(PieceX + 3.75f, 0);
            }

            //Set the piece to active
            Hit.transform.GetComponent<HorizontalPiece>().Activate();
        }
    }

    void YellowHit()
    {
        // Yellow can only be grabbed from x = 5.5 or -5.5, the two x values PinkHit sets, and only
        // with an up or down press.
        if (transform.position.x == 5.5f || transform.position.x == -5.5f)
        {

            if (RayDirection == Vector2.up || RayDirection == Vector2.down)
            {
                //If not first hit, disable previous hit
                if (!FirstHit)
                {
                    if (PreviousHit.transform.GetComponent<HorizontalPiece>() != null)
                    {
                        PreviousHit.transform.GetComponent<HorizontalPiece>().Deactivate();
                    }
                    else
                    {
                        PreviousHit.transform.GetComponent<VerticalPiece>().Deactivate();
                    }
                }

                //Set the position and movement of player
                FirstHit = false;
                PreviousHit = Hit;

                // The player moves to y 2.15 for a yellow piece above y = 0 and to -2.15 below; x
                // stays the same.
                if (Hit.transform.position.y > 0)
                {
                    transform.position = new Vector2(transform.position.x, 2.15f);
                }
                else
                {
                    transform.position = new Vector2(transform.position.x, -2.15f);
                }

                //Set the piece to active
                Hit.transform.GetComponent<HorizontalPiece>().Activate();
            }
        }
    }

    void PinkHit()
    {
        // The pushed flags are cleared on any pink hit, even an up or down press that is then
        // ignored.
        BeenPushedUp = false;
        BeenPushedDown = false;
        if (RayDirection != Vector2.up && RayDirection != Vector2.down)
        {
            //If not first hit, disable previous hit
            if (!FirstHit)
            {
                if (PreviousHit.transform.GetComponent<HorizontalPiece>() != null)
                {
                    PreviousHit.transform.GetComponent<HorizontalPiece>().Deactivate();
                }
                else
                {
                    PreviousHit.transform.GetComponent<VerticalPiece>().Deactivate();
                }
            }

            //Set the position and movement of player
            FirstHit = false;
            PreviousHit = Hit;

            float PieceX = Hit.transform.position.x;
            // The player snaps to x = -5.5 or 5.5 on the pink piece's side and keeps its y.
            if (PieceX < 0)
            {
                transform.position = new Vector2(-5.5f, transform.position.y);
            }
            else
            {
                transform.position = new Vector2(5.5f, transform.position.y);
            }

            // Recorded for UpdatePosition, which needs this exact value to find the row index.
            PlayerEntryY = transform.position.y;

            //Set the piece to active
            Hit.transform.GetComponent<VerticalPiece>().Activate();
        }
    }
}
