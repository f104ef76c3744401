/*
 * Fires ammo at fireRate intervals while turretActive and fireOn are both true. A fill image shows
 * how much of the shootTime window has passed. Once the window runs out, the turret turns itself
 * off, clears the timer and points the launcher up. Activation comes from outside by setting
 * turretActive.
 */
using UnityEngine;
using UnityEngine.UI;

public class Turret : MonoBehaviour
{
    public TurretType turretType;
    public GameObject turretAmmoPrefab;
    public float fireTime, fireRate;
    public bool fireOn;
    public bool turretActive;
    public float shootTime, shootTimer;
    public Image cooldownImage;
    public Transform spawnPoint, turretLauncher;

    public Animator anim;

    public enum TurretType
    {
        Normal,
        Electric,
        Canon
    }

    #region Unity Functions
    // Start is called before the first frame update
    void Start()
    {
        shootTimer = 0.0f;
        cooldownImage.fillAmount = shootTimer / shootTime;
    }

    // Update is called once per frame
    void Update()
    {
        // Example: with shootTime 10, the fill climbs from 0 to 1 over ten seconds of activity.
        if (turretActive && shootTimer <= shootTime)
        {
            shootTimer = shootTimer + Time.deltaTime;
            cooldownImage.fillAmount = shootTimer / shootTime;
        }

        else if (shootTimer >= shootTime)
        {
            turretActive = false;
            cooldownImage.fillAmount = 0;
            shootTimer = 0;
            turretLauncher.up = Vector2.up;
        }

        // Time.time is compared with the next allowed shot time that TurretFire sets.
        if (turretActive && Time.time > fireTime && shootTimer >= 0 && fireOn)
        {
            TurretFire();
        }
    }
    #endregion

    #region System Initiated Functions
    void TurretFire()
    {
        // Schedules the next shot. A fireRate of 0.5 allows at most two shots per second, limited
        // by frame timing.
        fireTime = fireRate + Time.time;

        // The ammo takes the launcher's rotation, so TurretAmmo's local-up movement travels the
        // way the launcher points.
        GameObject ammoClone = Instantiate(turretAmmoPrefab, spawnPoint.position, turretLauncher.rotation);

        switch(turretType)
        {
            case TurretType.Normal:

                anim.SetTrigger("Shoot");
                AudioManager._instance.PlaySound("NormalTurret");
                break;
            case TurretType.Electric:

                anim.SetTrigger("Shoot2");
                AudioManager._instance.PlaySound("Spark");
                break;
            case TurretType.Canon:
                
                anim.SetTrigger("Shoot3");
                AudioManager._instance.PlaySound("Bomb");
                break;

            default:
                break;

        }
        // A shot that hits nothing is removed after one second.
        Destroy(ammoClone, 1.0f);

    }
    #endregion
}
