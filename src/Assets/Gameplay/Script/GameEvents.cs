/*
 * Static events, each paired with a raise method that invokes it only when a handler is attached,
 * so raising with no subscribers does nothing. GameController raises the set-start event, which
 * PlayerPanel handles, and PlayerPanel raises the question-correct event.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameEvents {
	//Events
	public delegate void SetStartHandler();
	public static event SetStartHandler onSetStart;
	public static void OnSetStart() {
		if (onSetStart != null) {
			onSetStart();
		}
	}

	public delegate void SetFinishHandler(PlayerSide winPlayer);
	public static event SetFinishHandler onSetFinish;
	public static void OnSetFinish(PlayerSide winPlayer) {
		if (onSetFinish != null) {
			onSetFinish(winPlayer);
		}
	}

	public delegate void QuestionObtainedHandler(List<int> question);
	public static event QuestionObtainedHandler onQuestionObtained;

	public static void OnQuestionObtained(List<int> question) {
		if (onQuestionObtained != null) {
			onQuestionObtained(question);
		}
	}

	public delegate void QuestionCorrectHandler(PlayerSide playerSide);
	public static event QuestionCorrectHandler onQuestionCorrect;

	public static void OnQuestionCorrect(PlayerSide playerSide) {
		if (onQuestionCorrect != null) {
			onQuestionCorrect(playerSide);
		}
	}
	
	
}
