/*
 * Shows a prompt offering to send an add-friend request to the user id stored for the current
 * rented Pokémon. ShowPanel fills the icon and label from that rent entry and wires both buttons.
 * Each button clears the rent-fighting state, hides the panel and removes the fighting panel. The
 * OK button first sends the add-friend request and does its closing steps in the success or error
 * callback.
 */
using UnityEngine;
using System;
using net;
public class Panel_SendToAddFriendMessage : MonoBehaviour
{
    [SerializeField]
    private GameObject root;
    [SerializeField]
    private UITexture icon;
    [SerializeField]
    private UILabel lab_name;
    [SerializeField]
    private GameObject okBtn;
    [SerializeField]
    private GameObject cancelBtn;
    /// <summary>
    /// Group id passed to the texture loader along with the icon request.
    /// </summary>
    private int group = 10086;

    AudioManager audioMgr;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no instance is alive.
    /// </summary>
    public static Panel_SendToAddFriendMessage Instance { get; private set; }

    [HideInInspector]
    public bool isUseSystemPkm;


    void Awake()
    {
        Instance = this;
        audioMgr = ResourceMgr<AudioClip, AudioManager>.Instance;
        
    }

    void OnDestroy()
    {
        Instance = null;
    }



    public void ShowPanel()
    {
        root.SetActive(true);
        // The Pokémon, label and user id all come from the same pkmRentIndex, so that index must
        // be valid for both pokemons and changePkmIndex before ShowPanel is called.
        PokemonData pd = DataManager.I.currData.pokemons[DataManager.I.currData.pkmRentIndex];
        // The icon is assigned only when the load callback fires, so it can appear after the
        // label.
        ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(pd.GetDatabase().image, group, (Texture tex) =>
        {
            icon.mainTexture = tex;
        });

        lab_name.text = DataManager.I.currData.changePkmIndex[DataManager.I.currData.pkmRentIndex].ToString();

        string usrId = DataManager.I.currData.changePkmIndex[DataManager.I.currData.pkmRentIndex].ToString();

        // Assigning onClick with = replaces any handler from an earlier ShowPanel call, so
        // repeated calls do not stack requests.
        UIEventListener.Get(okBtn).onClick = delegate(GameObject go)
        {
            audioMgr.ClickPlay(SoundType.Click);
            Debug.Log("点击了确定按钮");

            // The rent state is reset before the request is sent, so it stays cleared even if the
            // request fails.
            if (DataManager.I.currData.isUsePkmRentToFighting == true)
            {
                DataManager.I.currData.isUsePkmRentToFighting = false;
                DataManager.I.currData.ResetPokemonBag(true);
            }
            Action<string> FriendCallBack = delegate(string str)
            {
                MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k2141"));
                root.SetActive(false);
                isUseSystemPkm = false;
                Panel_Fighting.Instance.DeletePanel();
                
            };


            Action<int> ErrorFriendCallBack = delegate(int flag)
            {
                // On failure the panel closes only after the user dismisses the confirmation box.
                UIConfirmationBox.Instance.Show(Localization.Get("k2142"), () =>
                {
                    
                    root.SetActive(false);
                    isUseSystemPkm = false;
                    Panel_Fighting.Instance.DeletePanel();
                    
                }
                                                );
            };
            NetVerUtil.Instance.AddFriendAfterAssist(FriendCallBack, ErrorFriendCallBack, null, usrId);
        };

        // Cancel runs the same cleanup as OK but sends no network request.
        UIEventListener.Get(cancelBtn).onClick = delegate(GameObject go)
        {

            audioMgr.ClickPlay(SoundType.Click);
            Debug.Log("点击了取消按钮");
            if (DataManager.I.currData.isUsePkmRentToFighting == true)
            {
                DataManager.I.currData.isUsePkmRentToFighting = false;
                DataManager.I.currData.ResetPokemonBag(true);
            }
            root.SetActive(false);
            isUseSystemPkm = false;
            Panel_Fighting.Instance.DeletePanel();

        };
    }
}
