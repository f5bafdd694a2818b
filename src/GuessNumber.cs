/*
 * Adds a line under scrollRef showing a random number from 0 to 10, at start and on each Return
 * press.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class GuessNumber : MonoBehaviour
{
    public GameObject numberLine;
    public Transform scrollRef;
    public ScrollRect computerScreen;
    public TextMeshProUGUI currentNumber;
    public GameObject currentLine;

    void Start()
    {
        NewGuess();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            NewGuess();
        }
    }

    public void NewGuess()
    {
        currentLine = Instantiate(numberLine, scrollRef);
        // Rounding makes 0 and 10 half as likely as each other value.
        string guessNum = Mathf.Round(Random.value * 10f).ToString();
        currentNumber = currentLine.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        currentNumber.text = guessNum;
        // A normalized position of 1 scrolls the view to its top.
        computerScreen.verticalNormalizedPosition = 1;
        Debug.Log(computerScreen.verticalNormalizedPosition);
    }
}
