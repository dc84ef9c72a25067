/*
 * Asks the player to solve a small addition using on-screen digit buttons. InitPopup picks two
 * terms and stores their sum, and the buttons build the typed answer as a digit string. Enter
 * parses that string and compares it with the stored sum.
 */
using System;
using System.Collections.Generic;
using CalviNor;
using UnityEngine;
using UnityEngine.UI;

public class MathGatePopup : SimplePopup 
{
	[SerializeField]
	protected Text inputField;
	[SerializeField]
	protected Button[] numberButtons;
	[SerializeField]
	protected Text formulaString;

	[SerializeField]
	protected int maxInputLength = 5;

	protected string currentInput = string.Empty;
	protected int answer = -1;

	void Start()
	{
		for (int i = 0; i <= 9 && i < numberButtons.Length; i++) {
			// Copying i gives each listener its own digit; otherwise the lambda would capture the
			// shared loop variable.
			int inputNumber = i;
			numberButtons [i].onClick.AddListener (() => {
				Input (inputNumber);
			});
		}
	}

	protected void InitPopup()
	{
		inputField.text = string.Empty;
		currentInput = string.Empty;
		answer = -1;
		// The int overload of Range excludes its upper bound, so each term is 1 to 8 and the
		// answer is 2 to 16.
		int firstTerm = UnityEngine.Random.Range (1, 9);
		int secondTerm = UnityEngine.Random.Range (1, 9);	
		answer = firstTerm + secondTerm;
		formulaString.text = string.Format ("{0} + {1} = ?", firstTerm, secondTerm);
	}

	public void Input(int i)
	{
		// A leading zero is refused, and no more digits are added once the input is longer than
		// maxInputLength.
		if ((string.IsNullOrEmpty (currentInput) && i == 0) || currentInput.Length > maxInputLength) {
			Debug.Log ("Wrong Input");
			return;
		}
			
		currentInput += i;

		inputField.text = currentInput;
	}

	public void Backspace()
	{
		if (!string.IsNullOrEmpty (currentInput) && currentInput.Length > 0) {
			currentInput = currentInput.Remove (currentInput.Length - 1);
			inputField.text = currentInput;
		}
	}

	public void Enter()
	{
		int parsedInput;
		// Empty input fails TryParse and never matches.
		if (int.TryParse (currentInput, out parsedInput) && parsedInput == answer) {
			
		}
	}
}
