/*
 * Once activated, counts up and after the set delay hides the bomb sprite, plays the explosion and
 * enables the point effector for a tenth of a second before turning it and the collider off.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {

    public GameObject bombSpriteGameObject;
    public ParticleSystem explosionEffect;
    public int durationBeforeExplode;
    public PointEffector2D pointEffector2D;
    private float timer;

    public bool isActive;

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {

        if (isActive)
        {
            timer += Time.deltaTime;
            // Because of truncation this fires once the timer reaches durationBeforeExplode + 1;
            // with a duration of 3, that is at 4 seconds. Deactivating first keeps it from
            // repeating.
            if((int)timer == durationBeforeExplode + 1)
            {
                IsActive(false);
                Explode();
            }
        }
    }

    void Explode()
    {
        bombSpriteGameObject.SetActive(false);
        pointEffector2D.enabled = true;
        explosionEffect.Play();
        Invoke("DisableEffector", 0.1f);
    }

    void DisableEffector()
    {
        pointEffector2D.enabled = false;
        GetComponent<Collider2D>().enabled = false;
    }


    public void IsActive(bool status)
    {
        isActive = status;
    }
}
