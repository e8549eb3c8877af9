using UnityEngine;

/// <summary>
/// A pink piece sliding along y between -0.9, 0 and 0.9 on the same 1.5 s timer cycle as
/// HorizontalPiece. It reports to the Pink flags in GameManager.
/// </summary>
public class VerticalPiece : MonoBehaviour
{
    // Create variables to store the positions of each piece
    private const float PinkY = 0.0f;
    private const float PinkOuter = 0.9f;
    private float CorrectY;
    private float TopY;
    private float BottomY;

    //Create variables to store game values
    private int PieceNum;
    private bool Active;
    private bool MovementStarted;
    private int MoveDirection = 1;
    private float MoveWait = 1.5f;
    private bool TopBlocked = false;
    private bool BottomBlocked = false;
    private bool BothBlocked = false;

    //Create object to hold reference to the player object
    public GameObject PlayerObject;

    // Start is called before the first frame update
    void Start()
    {
        MoveDirection = 1;
        //Determines the type of piece the gameobject is
        if (transform.tag == "Pink")
        {
            CorrectY = PinkY;
            TopY = PinkOuter;
            BottomY = -PinkOuter;
            if (transform.position.x < 0)
            {
                // PieceNum 0 is the left pink and 1 the right. Player adds 7 to these.
                PieceNum = 0;
            }
            else
            {
                PieceNum = 1;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        float PieceY = transform.position.y;
        // A pink counts as correct while active only if it is the last piece out of place; it then
        // stops at the centre.
        if (!Active && PieceY == CorrectY)
        {
            PieceCorrect();
        }
        else if (Active && PieceY == CorrectY && GameManager.PiecesLeft == 1)
        {
            CancelInvoke();
            Active = false;
            PieceCorrect();
        }
        else
        {
            PieceIncorrect();
        }

        if (Active && !MovementStarted)
        {
            MovementStarted = true;
            StartMovement();   
        }
    }

    public void Activate()
    {
        Active = true;
    }

    public void Deactivate()
    {
        CancelInvoke();
        Active = false;
        MovementStarted = false;
    }

    //Run the functions to start moving the piece
    void StartMovement()
    {
        //Paths
        RaycastHit2D HitTopDefault = Physics2D.Raycast(transform.position, Vector2.up);
        RaycastHit2D HitBottomDefault = Physics2D.Raycast(transform.position, Vector2.down);
        PlayerObject.GetComponent<Player>().SetStartPos(transform.position);

        //Set Top Blocked to false if nothing lies between the piece and the top border
        if (HitTopDefault.collider.tag == "Border")
        {
            TopBlocked = false;
        }
        else
        {
            TopBlocked = true;
        }

        //Set Bottom blocked to false if nothing lies between the piece and the bottom border
        if (HitBottomDefault.collider.tag == "Border")
        {
            BottomBlocked = false;
        }
        else
        {
            BottomBlocked = true;
        }

        //Set BothBlocked to true if blocked at the top and the bottom
        if (TopBlocked && BottomBlocked)
        {
            BothBlocked = true;
        }
        else
        {
            BothBlocked = false;
        }

        //If the piece is blocked both ways
        if (BothBlocked)
        {
            Active = false;
        }

        //Else
        else
        {
            //If moving down
            if (MoveDirection == 1)
            {
                //If standing on top
                if (transform.position.y == TopY)
                {
                    // Invoke finds these step methods by name, so renaming any of them breaks the
                    // loop.
                    Invoke("TopToCentre", MoveWait);
                }

                //If in the centre
                else
                {
                    //If blocked at bottom, move up
                    if (BottomBlocked)
                    {
                        MoveDirection = -1;
                        Invoke("CentreToTop", MoveWait);
                    }
                    //Else go down
                    else
                    {
                        Invoke("CentreToBottom", MoveWait);
                    }
                }
            }

            //If moving up
            else
            {
                //If standing on bottom
                if (transform.position.y == BottomY)
                {
                    Invoke("BottomToCentre", MoveWait);
                }

                //If in the centre
                else
                {
                    //If blocked at top, move down
                    if (TopBlocked)
                    {
                        MoveDirection = 1;
                        Invoke("CentreToBottom", MoveWait);
                    }
                    //Else go up
                    else
                    {
                        Invoke("CentreToTop", MoveWait);
                    }
                }
            }
        }
    }

    //Finish the moment on either side by moving to the centre
    void TopToCentre()
    {
        transform.position = new Vector2(transform.position.x, CorrectY);
        PlayerObject.GetComponent<Player>().UpdatePosition(PieceNum, transform.position, 'V');
        if (BottomBlocked)
        {
            MoveDirection *= -1;
            Invoke("CentreToTop", MoveWait);
        }
        else
        {
            Invoke("CentreToBottom", MoveWait);
        }
    }

    void CentreToBottom()
    {
        transform.position = new Vector2(transform.position.x, BottomY);
        PlayerObject.GetComponent<Player>().UpdatePosition(PieceNum, transform.position, 'V');
        MoveDirection *= -1;
        Invoke("BottomToCentre", MoveWait);
    }

    void BottomToCentre()
    {
        transform.position = new Vector2(transform.position.x, CorrectY);
        PlayerObject.GetComponent<Player>().UpdatePosition(PieceNum, transform.position, 'V');
        if (TopBlocked)
        {
            MoveDirection *= -1;
            Invoke("CentreToBottom", MoveWait);
        }
        else
        {
            Invoke("CentreToTop", MoveWait);
        }
    }

    void CentreToTop()
    {
        transform.position = new Vector2(transform.position.x, TopY);
        PlayerObject.GetComponent<Player>().UpdatePosition(PieceNum, transform.position, 'V');
        MoveDirection *= -1;
        Invoke("TopToCentre", MoveWait);
    }

    void PieceCorrect()
    {
        // A PieceNum other than 0 or 1 changes no flag.
        switch (PieceNum)
        {
            case 0:
                GameManager.Pink1 = true;
                break;
            case 1:
                GameManager.Pink2 = true;
                break;
        }
    }

    void PieceIncorrect()
    {
        switch (PieceNum)
        {
            case 0:
                GameManager.Pink1 = false;
                break;
            case 1:
                GameManager.Pink2 = false;
                break;
        }
    }
}
