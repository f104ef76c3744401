/*
 * Ammo that moves along its local up axis every frame. On any trigger contact it destroys itself.
 * If it touches an Enemy or Dog first, it kills the target: it disables the target's
 * BoxCollider2D, plays a sound, triggers Death or Electrecuted by ammo type, and destroys the
 * target after one second. The score gains the kill value plus the current combo multiplier, which
 * the ammo never changes.
 */
using UnityEngine;

public class TurretAmmo : MonoBehaviour
{
    public TurretAmmoType ammoType;
    public float speed;
    
    public enum TurretAmmoType
    {
        Normal,
        Electric
    }
    #region Unity Functions
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Scaling by deltaTime makes speed a distance per second, independent of frame rate.
        transform.Translate(Vector3.up * speed * Time.deltaTime);
    }
    #endregion

    #region System Initiated Functions
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Enemy")
        {
            // Targets are expected to carry a BoxCollider2D. Turning it off stops another bullet
            // or a tap from killing the same target again.
            collision.GetComponent<BoxCollider2D>().enabled = false;
            collision.GetComponent<Enemy>().PlaySound(collision.GetComponent<Enemy>().zombieSmashSound);

            switch(ammoType)
            {
                case TurretAmmoType.Normal:

                    collision.GetComponent<Enemy>().animator.SetTrigger("Death");
                    break;

                case TurretAmmoType.Electric:

                    collision.GetComponent<Enemy>().animator.SetTrigger("Electrecuted");
                    break;
                default:
                    break;
            }

            collision.GetComponent<Enemy>().smashed = true;
            Destroy(collision.gameObject, 1.0f);

            // Updates the same score and on-screen text that TouchManager uses for tap kills.
            GameManager._instance.scores = GameManager._instance.scores + collision.GetComponent<Enemy>().scoresGiveOnKill + GameManager._instance.comboMultiplier;
            TouchManager._instance.scoreText.text = "Score: " + GameManager._instance.scores.ToString();
        }

        else if(collision.tag == "Dog")
        {
            collision.GetComponent<BoxCollider2D>().enabled = false;
            collision.GetComponent<Dog>().PlaySound(collision.GetComponent<Dog>().zombieSmashSound);

            switch (ammoType)
            {
                case TurretAmmoType.Normal:

                    collision.GetComponent<Dog>().animator.SetTrigger("Death");
                    break;

                case TurretAmmoType.Electric:

                    collision.GetComponent<Dog>().animator.SetTrigger("Electrecuted");
                    break;
                default:
                    break;
            }

            collision.GetComponent<Dog>().smashed = true;
            // Only Dogs spawn a drop item when hit by ammo.
            collision.GetComponent<Dog>().SpawnDropItem();


            Destroy(collision.gameObject, 1.0f);

            GameManager._instance.scores = GameManager._instance.scores + collision.GetComponent<Dog>().scoresGiveOnKill+ GameManager._instance.comboMultiplier;
            TouchManager._instance.scoreText.text = "Score: " + GameManager._instance.scores.ToString();
        }

        // The ammo is removed on any trigger contact, including colliders that are neither Enemy
        // nor Dog.
        Destroy(this.gameObject);
    }
    #endregion
}
