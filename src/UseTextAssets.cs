/*
 * Copies text assets assigned in the inspector into a static dictionary under fixed keys such as
 * "Sound", "Level" and "Language", so other code can look them up by name. It also keeps its
 * object alive across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

public class UseTextAssets : MonoBehaviour
{
    public TextAsset TextAssetSoundContents;
    public TextAsset TextAssetFxConfigContents;
    public TextAsset TextAssetVehicleContents;
    public TextAsset TextAssetLevelContents;
    public TextAsset TextAssetInteriorContents;
    public TextAsset TextAssetTaskContents;
    public TextAsset TextAssetRechargeContents;
    public TextAsset TextAssetSignInContents;
    public TextAsset TextAssetLanguage;
    /// <summary>
    /// The static map outlives this component; a second instance's Awake would throw, because
    /// Dictionary.Add rejects keys it already holds.
    /// </summary>
    public static Dictionary<string,TextAsset> DicTextAssets = new Dictionary<string, TextAsset>();
    void Awake()
    {
        DicTextAssets.Add("Sound",TextAssetSoundContents);
        DicTextAssets.Add("Fx",TextAssetFxConfigContents);
        DicTextAssets.Add("Vehicle",TextAssetVehicleContents);
        DicTextAssets.Add("Level",TextAssetLevelContents);
        DicTextAssets.Add("Interior",TextAssetInteriorContents);
        DicTextAssets.Add("DailyTask",TextAssetTaskContents);
        DicTextAssets.Add("Recharge",TextAssetRechargeContents);
        DicTextAssets.Add("SignIn",TextAssetSignInContents);
        DicTextAssets.Add("Language",TextAssetLanguage);  
        // Keeps the object alive across scene loads; the static dictionary persists regardless.
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
