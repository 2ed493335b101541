/*
 * Watches a pickup on the same object. The first time it reports being picked up, this starts the
 * somber music, turns on the ghost light, shows a localized toast and unlocks the seal achievement
 * when Steam is initialized. The triggered flag is saved so the reaction does not repeat after
 * loading.
 */
using UnityEngine;

public class SealPickup : MonoBehaviour, ISaveLoad, IManagedStrings
{
  public InventoryItemPickup seal;
  public LightingManager lighting;
  public bool triggered;
  public Light ghostLight;

  // Toast
  public string sealPickedUpText;

  // Localization IDs
  public string sealPickedUpTextID;
  public Toast toast;



    // Start is called before the first frame update
    void Start()
    {
      GameController.gc.strings.RegisterManageStringObject(this);
      GameController.gc.save.RegisterSaveObject(this);
      toast = GetComponent<Toast>();
      seal = GetComponent<InventoryItemPickup>();
      lighting = GameObject.FindObjectOfType<LightingManager>();
      ghostLight.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
      // Checked every frame; the triggered guard makes the reaction happen once even though
      // pickedUp stays true.
      if(triggered == false && seal.pickedUp == true)
      {
        triggered = true;
        GameController.gc.music.StartMusic("somber");
        ghostLight.enabled = true;
        toast.SetText(sealPickedUpText);
        toast.CreateToastUI(UIToast.ToastPosition.Default);

        // Unlock the achievement when Steam is available
        if (SteamManager.Initialized == true)
        {
          // This is skipped when Steam is not initialized, so no achievement is granted in that
          // session.
          GameController.gc.steamStats.UnlockAchievementByName(SteamStatsAndAchievements.Achievement.ACH_SEAL);
        }

      }
    }

    public void LoadStrings()
    {
      sealPickedUpText = GameController.gc.strings.GetString(sealPickedUpTextID);
    }

    public void OnSave(string file)
    {
      ES2.Save(triggered, file + "?tag=SealPickedUp");
    }

    public void OnLoad(string file)
    {
      triggered = ES2.Load<bool>(file + "?tag=SealPickedUp");
    }
}
