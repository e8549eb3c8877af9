using UnityEngine;
using TMPro;

public class ShowScore : MonoBehaviour
{
    public TextMeshProUGUI Output;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Rewritten every frame from the static count, so it always reflects the latest
        // CountPieces.
        Output.SetText("Pieces left: " +GameManager.PiecesLeft);
    }
}
