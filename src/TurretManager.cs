using UnityEngine;
using UnityEngine.UI;

public class TurretManager : MonoBehaviour
{

    #region Instance Creation
    /// <summary>
    /// Variable for Making this script an Instance
    /// </summary>
    public static TurretManager _instance = null;

    /// <summary>
    /// Returns the instance of the Script
    /// </summary>
    public static TurretManager Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// This function is called when the script is started
    /// </summary>
    void Awake()
    {
        //Create this Script as an Instance and if its already there then delete the older one
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        _instance = this;
    }
    #endregion

    public Turret normalTurret;
    public Turret electricTurret;
    public Turret canonTurret;

    public int normalTurretAmt, electricTurretAmt, canonTurretAmt;
    public Text normalTurretAmtTxt, electricTurretAmtTxt, canonTurretAmtTxt;
    #region Unity Functions
    // Start is called before the first frame update
    void Start()
    {
        normalTurretAmtTxt.text = (normalTurretAmt).ToString();
        electricTurretAmtTxt.text = (electricTurretAmt).ToString();
        canonTurretAmtTxt.text = (canonTurretAmt).ToString();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    #endregion

    #region System Initiated Functions

    public void StartNormalTurret()
    {
        if(normalTurretAmt > 0 && !normalTurret.turretActive)
        {
            normalTurret.turretActive = true;
            normalTurretAmt--;
            normalTurretAmtTxt.text = (normalTurretAmt).ToString();
        }
    }

    public void StartElectricTurret()
    {
        if (electricTurretAmt > 0 && !electricTurret.turretActive)
        {
            electricTurret.turretActive = true;
            electricTurretAmt--;
            electricTurretAmtTxt.text = (electricTurretAmt).ToString();
        }
    }

    public void StartCanonTurret()
    {
        if (canonTurretAmt > 0 && !canonTurret.turretActive)
        {
            canonTurret.turretActive = true;
            canonTurretAmt--;
            canonTurretAmtTxt.text = (canonTurretAmt).ToString();
        }
    }
    #endregion
}
