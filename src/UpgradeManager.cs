/*
 * Shows the upgrade panel for the bike picked in the selection camera. For a locked bike it hides
 * the four upgrade items through their Animators. For an unlocked bike it reveals them again if
 * needed and fills in each cost and level from the bike's saved data. All four items share the
 * AudioSource on this object.
 */
using UnityEngine;
using System.Collections;

public class UpgradeManager : MonoBehaviour 
{
	public BikeSelectionCamera bikeCamera;

	public UpgradeItem engineUpgrade;
	public UpgradeItem brakesUpgrade;
	public UpgradeItem armourUpgrade;
	public UpgradeItem handlingUpgrade;

	private bool hasJustHidden;

	private void Start()
	{
		UpdateUpgradeInformation();

		// initialize the sound sources
		AudioSource audioSource = GetComponent<AudioSource>();
		engineUpgrade.audio = audioSource;
		brakesUpgrade.audio = audioSource;
		armourUpgrade.audio = audioSource;
		handlingUpgrade.audio = audioSource;
	}

	// get the information for the currently selected bike
	public void UpdateUpgradeInformation()
	{
		StartCoroutine(UpdateUpgrades());
	}

	/// <summary>
	/// The bike is read after the frame ends, from the bikes entry at the camera's current
	/// targetIndex.
	/// </summary>
	private IEnumerator UpdateUpgrades()
	{
		yield return new WaitForEndOfFrame();
		

		BikeInformation info = bikeCamera.bikes[bikeCamera.targetIndex].GetComponentInChildren<BikeInformation>();
		// hasJustHidden makes Hide and Reveal fire only on a change between locked and unlocked; a
		// locked bike after a locked bike does nothing.
		if(info.bikeData.isUnlocked == false && hasJustHidden == false)
		{
			engineUpgrade.transform.parent.GetComponentInParent<Animator>().SetTrigger("Hide");
			brakesUpgrade.transform.parent.GetComponentInParent<Animator>().SetTrigger("Hide");
			armourUpgrade.transform.parent.GetComponentInParent<Animator>().SetTrigger("Hide");
			handlingUpgrade.transform.parent.GetComponentInParent<Animator>().SetTrigger("Hide");
			hasJustHidden = true;
			yield break;
		}
		else if(info.bikeData.isUnlocked == true && hasJustHidden == true)
		{
			engineUpgrade.transform.parent.GetComponentInParent<Animator>().SetTrigger("Reveal");
			brakesUpgrade.transform.parent.GetComponentInParent<Animator>().SetTrigger("Reveal");
			armourUpgrade.transform.parent.GetComponentInParent<Animator>().SetTrigger("Reveal");
			handlingUpgrade.transform.parent.GetComponentInParent<Animator>().SetTrigger("Reveal");
			hasJustHidden = false;
		}
		else if(info.bikeData.isUnlocked == false && hasJustHidden == true)
		{
			yield break;
		}
		
		// Reached only for an unlocked bike, whether just revealed or already visible.
		engineUpgrade.SetUpgradeCost(info.bikeData.GetEngineUpgradeCost());
		engineUpgrade.SetUpgradeLevel(info.bikeData.engineUpgradeLevel);

		brakesUpgrade.SetUpgradeCost(info.bikeData.GetBrakesUpgradeCost());
		brakesUpgrade.SetUpgradeLevel(info.bikeData.brakesUpgradeLevel);
		
		armourUpgrade.SetUpgradeCost(info.bikeData.GetArmourUpgradeCost());
		armourUpgrade.SetUpgradeLevel(info.bikeData.armourUpgradeLevel);
		
		handlingUpgrade.SetUpgradeCost(info.bikeData.GetHandlingUpgradeCost());
		handlingUpgrade.SetUpgradeLevel(info.bikeData.handlingUpgradeLevel);
	}

	public void ResetSelectedUpgrades()
	{
		UpgradeItem[] upgradeItems = GetComponentsInChildren<UpgradeItem>();

		foreach(UpgradeItem upgradeItem in upgradeItems)
		{
			upgradeItem.HidePrice();
		}
	}
}
