/*
 * Holds the shared puzzle state in static fields, with one flag per piece. HorizontalPiece and
 * VerticalPiece set a flag to true while that piece sits at its home position. Each frame, Update
 * recounts the unset flags into PiecesLeft. ShowScore displays PiecesLeft, and the piece scripts
 * read it to let the final piece settle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static int PiecesLeft = 9;
    public static bool Blue1 = false;
    public static bool Blue2 = false;
    public static bool Green1 = false;
    public static bool Green2 = false;
    public static bool Red1 = false;
    public static bool Yellow1 = false;
    public static bool Yellow2 = false;
    public static bool Pink1 = false;
    public static bool Pink2 = false;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        CountPieces();
    }

    /// <summary>
    /// Counts the false flags among the nine, so the result is between 0 and 9. While every flag is
    /// false, the count matches the starting value of 9.
    /// </summary>
    int CountPieces()
    {
        int PiecesOffPlace = 0;

        if (!Blue1)
        {
            PiecesOffPlace += 1;
        }
        if (!Blue2)
        {
            PiecesOffPlace += 1;
        }
        if (!Green1)
        {
            PiecesOffPlace += 1;
        }
        if (!Green2)
        {
            PiecesOffPlace += 1;
        }
        if (!Red1)
        {
            PiecesOffPlace += 1;
        }
        if (!Yellow1)
        {
            PiecesOffPlace += 1;
        }
        if (!Yellow2)
        {
            PiecesOffPlace += 1;
        }
        if (!Pink1)
        {
            PiecesOffPlace += 1;
        }
        if (!Pink2)
        {
            PiecesOffPlace += 1;
        }

        PiecesLeft = PiecesOffPlace;

        return PiecesOffPlace;
    }
}
