/*
 * Sets up one bike's performance when it is created. Saved upgrade levels for uniqueBikeID come
 * from the GameManager, or inspector levels replace them in testing. Each level picks an entry
 * from the matching 11-entry table, and the values are written into the BikeController on the same
 * object. All of this runs in Awake, so the controller's Start finds the values already set.
 */
using UnityEngine;

public class BikeInformation : MonoBehaviour 
{
	[System.Serializable]
	public struct EngineUpgrade
	{
		public float torque;
		public float speed;
	}

	[System.Serializable]
	public struct BrakingUpgrade
	{
		public float torque;
	}

	[System.Serializable]
	public struct ArmourUpgrade
	{
		public float breakForce;
	}

	[System.Serializable]
	public struct HandlingUpgrade
	{
		public float rotationForce;
	}


	/// <summary>
	/// Key passed to GameManager.GetBikeData to find this bike's saved data.
	/// </summary>
	[Tooltip("Can be any random non-taken number. ZERO for first bike")]
	public int uniqueBikeID;

	[Tooltip("Non changeable bike name for analytics purposes!")]
	public string bikeName;

	[Tooltip("Bike price")]
	public int bikePrice;

	[Tooltip("The sum total of all upgrades will equal this amount")]
	public int totalUpgradeCost;

	[Tooltip("If testing, then values are modified upon initialization")]
	public bool IS_TESTING;
	[Range(0, 10)]
	public int ENGINE_LEVEL;
	[Range(0, 10)]
	public int BRAKES_LEVEL;
	[Range(0, 10)]
	public int ARMOUR_LEVEL;
	[Range(0, 10)]
	public int HANDLING_LEVEL;


	/// <summary>
	/// Eleven entries per table, one for each level 0 through 10; the level is used directly as the
	/// index.
	/// </summary>
	public EngineUpgrade[] engineUpgrades = new EngineUpgrade[11];
	public BrakingUpgrade[] brakingUpgrades = new BrakingUpgrade[11];
	public ArmourUpgrade[] armourUpgrades = new ArmourUpgrade[11];
	public HandlingUpgrade[] handlingUpgrades = new HandlingUpgrade[11];

	[HideInInspector]
	public GameManager.BikeData bikeData;
	private BikeController controller;


	private void Awake()
	{
		SetUpgradeStates();
	}

	private void SetUpgradeStates()
	{
		// Needs an object tagged GameManager in the scene.
		bikeData = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().GetBikeData(uniqueBikeID);
		controller = GetComponent<BikeController>();

		if(bikeData == null)
		{
			print ("DATA IS NULL!!!");
			// A fresh BikeData is used when none is returned, so the lookups below still have
			// levels to read.
			bikeData = new GameManager.BikeData();
		}

		if(IS_TESTING == true)
		{
			print ("Modified bike data for testing levels");
			bikeData.engineUpgradeLevel = ENGINE_LEVEL;
			bikeData.brakesUpgradeLevel = BRAKES_LEVEL;
			bikeData.armourUpgradeLevel = ARMOUR_LEVEL;
			bikeData.handlingUpgradeLevel = HANDLING_LEVEL;
		}

		// Price and total upgrade cost are written onto the data each time from the inspector
		// values.
		bikeData.price = bikePrice;
		bikeData.upgradesTotalCost = totalUpgradeCost;

		InitializeEngine(bikeData);
		InitializeBrakes(bikeData);
		InitializeArmour(bikeData);
		InitializeRotation(bikeData);
	}

	private void InitializeEngine(GameManager.BikeData data)
	{
		// E.g. engine level 3 takes speed and torque from engineUpgrades[3].
		controller.speed = engineUpgrades[data.engineUpgradeLevel].speed;
		controller.torque = engineUpgrades[data.engineUpgradeLevel].torque;
	}

	private void InitializeBrakes(GameManager.BikeData data)
	{
		controller.breakTorque = brakingUpgrades[data.brakesUpgradeLevel].torque;
	}

	private void InitializeArmour(GameManager.BikeData data)
	{
		controller.jointBreakForce = armourUpgrades[data.armourUpgradeLevel].breakForce;
	}

	private void InitializeRotation(GameManager.BikeData data)
	{
		controller.bodyRotation = handlingUpgrades[data.handlingUpgradeLevel].rotationForce;
	}
}
