/*
 * Runs a thrown ball's effects: each new ball raises a shared ball count shown on screen and
 * removes itself after its lifetime. Its collisions either score and remove blocks or pick a menu
 * option. Block hits add 100 to a static score and shrink two named menus to zero scale. Menu hits
 * mark the struck button white, store its choice in LevelManager and destroy the ball.
 */
using UnityEngine; 
using UnityEngine.UI;

public class BallStrike : MonoBehaviour
{
	public static int player1Score;
	public float lifeTime=7f;
	public Color ballColor=Color.red;
	Color solidColor;
	GameObject scoreBoard;
	GameObject SM;
	GameObject EM;
	
	public static void resetGame(){
		player1Score = 0;
		ballsUsed=0;
	}
	
	/// <summary>
	/// Starts at -1, so if resetGame has not run, the first ball's Start shows "Balls:  0".
	/// </summary>
	public static int ballsUsed=-1;
	
	void Start()
	{
		ballsUsed ++;
		GameObject.Find ("BallsText").GetComponent<Text> ().text = "Balls:  " + ballsUsed;
		// Removes the ball after lifeTime seconds, 7 by default, even if it hits nothing.
		Destroy (gameObject, lifeTime);
		LevelManager.isPlaying = true;
	}
	void Update()
	{
	}
	
	void OnCollisionEnter(Collision other)
	{
		
		if (other.gameObject.tag== "blocks")
		{
			other.collider.gameObject.GetComponent<Renderer>().material.color=ballColor;
			
			// The collider goes off at once, so the block scores only once; the delay keeps the
			// recoloured block visible briefly.
			other.collider.enabled = false;
			Destroy (other.collider.gameObject, 0.3f);
			//we only increment the score when we hit a block
			player1Score = player1Score +100;
			GameObject.Find ("ScoreText").GetComponent<Text> ().text = "Score:  " + player1Score;
			SM = GameObject.Find ("StartMenu");
			EM = GameObject.Find ("EnvMenu");
			SM.transform.localScale = Vector3.zero;
			EM.transform.localScale = Vector3.zero;
		}
		
		if (other.gameObject.tag == "menu") {
			
			
			// All six wave buttons turn green first, so only the struck one stays white.
			GameObject.Find ("Button_Wave1").GetComponent<Text>().color=Color.green;
			GameObject.Find ("Button_Wave2").GetComponent<Text>().color=Color.green;
			GameObject.Find ("Button_Wave3").GetComponent<Text>().color=Color.green;
			GameObject.Find ("Button_Wave4").GetComponent<Text>().color=Color.green;
			GameObject.Find ("Button_Wave5").GetComponent<Text>().color=Color.green;
			GameObject.Find ("Button_Wave6").GetComponent<Text>().color=Color.green;
			
			
			other.collider.gameObject.GetComponent<Text>().color=Color.white;
			
			
			// Destroy takes effect at the end of the frame, so the lines after it still run.
			Destroy(this.gameObject);

			// Example: waveNum 2 gives a level select of 21.
			LevelManager.menuLevelSelect=other.collider.gameObject.GetComponent<menuManager>().waveNum*10+1;
		}

		if (other.gameObject.tag == "menuMulti") {
			
			
			GameObject.Find ("Button_Cage1").GetComponent<Text>().color=Color.green;
			GameObject.Find ("Button_Cage2").GetComponent<Text>().color=Color.green;
			GameObject.Find ("Button_Cage3").GetComponent<Text>().color=Color.green;
			GameObject.Find ("Button_Cage4").GetComponent<Text>().color=Color.green;
			GameObject.Find ("Button_Cage5").GetComponent<Text>().color=Color.green;
			GameObject.Find ("Button_Cage6").GetComponent<Text>().color=Color.green;
			
			
			other.collider.gameObject.GetComponent<Text>().color=Color.white;
			
			Destroy(this.gameObject);
			
			LevelManager.menuCageSelect=other.collider.gameObject.GetComponent<cageManager>().cageSize;
			// The chosen cage size becomes a uniform scale for Walls, e.g. 3 gives (3,3,3).
			GameObject.Find ("Walls").GetComponent<Transform> ().localScale = new Vector3 (LevelManager.menuCageSelect, LevelManager.menuCageSelect, LevelManager.menuCageSelect); 

		}
	}

	void OnCollisionExit(Collision other)
	{
		// Leaving a menu button turns it back to green, undoing the white set on contact.
		if (other.gameObject.tag == "menu" || other.gameObject.tag == "menuMulti") {
			other.collider.gameObject.GetComponent<Text> ().color = Color.green;
		}
	}

}
