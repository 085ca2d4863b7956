/*
 * Drives one player's side of the screen. On every set start it builds a row of scroll images from
 * GameController.GetNextQuestion and checks clicks against that row in order, tracking progress in
 * correctCount. A completed row adds to the score and immediately deals a new one; a wrong click
 * resets progress after a short penalty. GameController calls SetWinLose after each set and
 * SetGameOver at the end.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PlayerPanel : MonoBehaviour {
	public PlayerSide playerTag;
	public GameObject gamePanel;
	
	public List<Image> questionImages = new List<Image>();
	
	public GameObject winLosePanel;

	public Transform buttonsParent;
	public Transform questionParent;

	public Text scoreText;
	public Text winLoseText;
    [HideInInspector] public int correctCount;
    [HideInInspector] public int currentQuestionID;
	[HideInInspector]
	public int score;


	public Animator animator;
	public GameObject winImage;
	public GameObject loseImage;
	public Text finalScoreText;
	public GameObject effectExplosion;
	public GameObject effectGhost;
	public GameObject effectStun;
	public GameObject effectThunder;
	public GameObject effectPoof;
    public GameObject effectHeartPrefab;
    public Image Portrait;

	void Awake() {
		// The animator is looked up among the children, replacing any inspector value, and told
		// which side it belongs to.
		animator = GetComponentInChildren<Animator>();
		animator.SetBool("isBottom", playerTag == PlayerSide.BOTTOM);	

	}

	void Start() {
		
	}

	public void StartGame() {
		SetScore(0);
    }

	/// <summary>
	/// The subscription is paired with the removal in OnDisable, so a disabled panel ignores set
	/// starts.
	/// </summary>
	void OnEnable() {
		GameEvents.onSetStart += OnSetStart;
	}

	void OnDisable() {
		GameEvents.onSetStart -= OnSetStart;
	}

	void OnSetStart() {
		winImage.SetActive(false);
		loseImage.SetActive(false);
		animator.SetTrigger("idle");
        GetNextQuestion();
    }

    void GetNextQuestion() {
        List<int> question = GameController.Instance.GetNextQuestion();
        
        //Clean Current Image
        for(int i = questionImages.Count - 1; i >= 0; i--) {
			Destroy(questionImages[i].gameObject);
		}
        
		winLosePanel.SetActive(false);
        buttonsParent.gameObject.SetActive(true);
        questionParent.gameObject.SetActive(true);

        questionImages = new List<Image>();
		for(int i = 0;i < question.Count; i++) {
			Image newImage = Instantiate(Resources.Load<Image>("QuestionImage"));
			newImage.transform.SetParent(questionParent);
			newImage.transform.localScale = Vector3.one;
			newImage.transform.localRotation = Quaternion.identity;
			newImage.sprite = Resources.Load<Sprite>("Scrolls/" + question[i]);
            // The symbol number is stored in the name so that OnAnswerClicked can parse the
            // expected value back.
            newImage.name = question[i].ToString();
			questionImages.Add(newImage);
			
		}
        // Progress restarts at the first image of the new row.
        correctCount = 0; 
	}

    //Called when button is clicked
    public void OnAnswerClicked(int i) {
        // Only the image at correctCount is accepted. For the row [2,1,3], clicking 2, 1 and 3
        // turns each green and completes the row, while clicking 3 first calls WrongAnswer.
        if(i == int.Parse(questionImages[correctCount].name)) {
            questionImages[correctCount].color = Color.green;
            correctCount++;
            if(correctCount >= questionImages.Count) {
                CorrectAnswer();
            }
            else {
                AudioController.Play("click");
            }

        }
        else {
            StartCoroutine(WrongAnswer());
        }
    }

    void CorrectAnswer() {
        
        //Increment Score
        SetScore(score + questionImages.Count);
        
        //Turn off input panel
        buttonsParent.gameObject.SetActive(false);
        questionParent.gameObject.SetActive(false);

        //Repel opposition
        GameEvents.OnQuestionCorrect(playerTag);
       

        // The new row reactivates the input and question panels that were hidden just above.
        GetNextQuestion();

        // Deactivating before activating makes the heart object go through activation again even
        // if it is still active.
        effectHeartPrefab.SetActive(false);
        effectHeartPrefab.SetActive(true);
        AudioController.Play("correct");

    }

    /// <summary>
    /// The row is kept but uncoloured and hidden, and the portrait flashes red and shakes for 0.5
    /// seconds before play resumes.
    /// </summary>
    IEnumerator WrongAnswer() {

        for(int i = 0; i < questionImages.Count; i++) {
            questionImages[i].color = Color.white;
        }
        questionParent.gameObject.SetActive(false);
        buttonsParent.gameObject.SetActive(false);
        correctCount = 0;

        Portrait.color = Color.red;

        Portrait.transform.DOShakePosition(0.5f, 100, 100, 90, false);

        AudioController.Play("wrong");

        yield return new WaitForSeconds(0.5f);

        Portrait.color = Color.white;

        // Once the final result panel is showing, no new row is dealt.
        if(!winLosePanel.activeSelf) {
                       GetNextQuestion();
        
        }
    }

	void SetScore(int score) {
		this.score = score;
		scoreText.text = score.ToString();
    }

	public void SetWinLose(bool isWin) {
		buttonsParent.gameObject.SetActive(false);
        questionParent.gameObject.SetActive(false);

        if (isWin) {
			animator.SetTrigger("win");
		}
		else {
			// The range is 0 to 5, so the default case is never reached, and both 3 and 5 show the
			// ghost effect.
			int random = Random.Range(0, 6);
			animator.SetTrigger("lose");
			animator.SetInteger("random", random);

			switch (random) {
				case 0:
					effectExplosion.SetActive(true);
					AudioController.Play("explosion");
					break;
				case 1:
					effectThunder.SetActive(true);
					AudioController.Play("explosion");
					AudioController.Play("electrocute");
					break;
				case 2:
					effectStun.SetActive(true);
					AudioController.Play("hit");
					break;
				case 3:
					effectGhost.SetActive(true);
					AudioController.Play("ghost");
					break;
				case 4:
					effectPoof.SetActive(true);
					AudioController.Play("hit");
					break;
				case 5:
					effectGhost.SetActive(true);
					AudioController.Play("ghost");
					break;
				default:
					break;
			}
		}
	}

	public void SetGameOver(bool isWin) {
		// The win and lose images stay on until OnSetStart hides them at the next set.
		winLosePanel.SetActive(true);
		if(isWin) {
			winImage.SetActive(true);
		}
		else {
			loseImage.SetActive(true);
		}
		finalScoreText.text = "Score: " + score.ToString();
	}

}
