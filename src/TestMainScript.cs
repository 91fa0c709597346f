/*
 * Numbers a level button by its sibling order. When pressed, it stores that level and loads the
 * game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TestMainScript : MonoBehaviour {

    int level;
    // Use this for initialization
    void Awake () {
        // The first sibling becomes level 1.
        level = this.gameObject.transform.GetSiblingIndex()+1;
        this.gameObject.transform.GetChild(0).GetComponent<Text>().text = level.ToString();
    }

    public void LoadLevel()
    {
        GameController.currentLevel = this.level;
        SceneManager.LoadScene("Game Scene");
    }
	
}
