/*
 * Runs the incubator panel. Hatching consumes one item of ID3146 and the chosen egg item, then
 * plays the evolution particle effect. Near the end of the effect the panel swaps the egg image
 * for the hatched pokemon, captures that pokemon into the current save data and shows a result
 * label. Start wires the close button, while Show must be called to wire the hatch button for a
 * given egg. All textures are loaded under groupId so that OnDestroy can unload them together. The
 * static Instance is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Panel_PokemonIncubator : MonoBehaviour
{
    /// <summary>
    /// Tag for every texture this panel loads; OnDestroy unloads this whole group.
    /// </summary>
    public const int groupId = 8787;
    [SerializeField] GameObject panel1;
    [SerializeField] GameObject panel2;

    [SerializeField] UITexture tex_egg;
    [SerializeField] UITexture tex_pokemon;

    [SerializeField] GameObject fuhuaBtn;
    [SerializeField] GameObject closeBtn;

    [SerializeField] UILabel lab_fuhuaEnd;
    [SerializeField] GameObject lab_clickContinue;
    [SerializeField] GameObject continueBtn;

    [SerializeField] ParticleSystem evolution;

    private AudioManager audioMgr;

    public static Panel_PokemonIncubator Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Read when clicked by the handlers set in Start and Show, so Start must have run before
        // any click.
        audioMgr = ResourceMgr<AudioClip, AudioManager>.Instance;
        panel1.SetActive(true);
        panel2.SetActive(false);
        UIEventListener.Get(closeBtn).onClick = (go) =>
        {
            audioMgr.ClickPlay(SoundType.Click);
            UISingleton<Panel_Money>.Instance.Show(false, 0);
            GameUIControl.Instance.DeletePanel(gameObject);
        };
    }

    void OnDestroy()
    {
        Instance = null;
        if (ResourceMgr<Texture, TextureMgr>.Instance != null)
        {
            ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(groupId);
        }
    }

    public void Show(int id)
    {
        // Each call replaces the previous handler, so only the egg id from the latest Show is
        // hatched.
        UIEventListener.Get(fuhuaBtn).onClick = (Go) =>
        {
            audioMgr.ClickPlay(SoundType.Click);
            if (DataManager.I.currData.GetItemAmount((int)ItemID.ID3146) > 0)
            {
                // Only the ID3146 amount is checked here; the egg item id is decremented without
                // its own check.
                DataManager.I.currData.UpdateItemAmount((int)ItemID.ID3146, -1);
                DataManager.I.currData.UpdateItemAmount(id, -1);
                UISingleton<Panel_Money>.Instance.Show(false, 0);
                StartCoroutine(Fuhua(id));
            }
            else
            {
                // When there is no ID3146, a confirmation box shows k1800, and both of its buttons
                // only play the click sound.
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k1800"), () => { audioMgr.ClickPlay(SoundType.Click); }, () => { audioMgr.ClickPlay(SoundType.Click); });
            }
        };
    }

    IEnumerator Fuhua(int id)
    {
        panel1.SetActive(false);
        panel2.SetActive(true);
        Item item = MonoSingleton<ItemMgr>.Instance.GetItem(id);
        string icon = item.database.icon;
        ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(icon, groupId, (tex) =>
        {
            tex_egg.mainTexture = tex;
            tex_egg.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        });
        UnifiedChange.ResetShader(evolution.transform);
        evolution.Play();
        bool isPlaySound = false;
        float soundTime = 0;
        // Polled once per frame for as long as the particle system plays; soundTime adds up frame
        // time.
        while (evolution.isPlaying)
        {
            soundTime += Time.deltaTime;
            // Example: with a duration of 2 s, the reveal runs once at least 1.6 s has built up.
            // isPlaySound keeps it from running a second time.
            if (soundTime >= evolution.duration * 0.8 && !isPlaySound)
            {
                tex_egg.gameObject.SetActive(false);
                tex_pokemon.gameObject.SetActive(true);
                // Maps each listed egg item to one pokemon id. An id not listed leaves pokemonId
                // at 0 when it is passed to GetPokemonDataInDB.
                int pokemonId = 0;
                switch (id)
                {
                    case (int)ItemID.ID3154:
                        pokemonId = (int)PokemonID.ID10070;
                        break;
                    case (int)ItemID.ID3155:
                        pokemonId = (int)PokemonID.ID10071;
                        break;
                    case (int)ItemID.ID3156:
                        pokemonId = (int)PokemonID.ID10072;
                        break;
                    case (int)ItemID.ID3157:
                        pokemonId = (int)PokemonID.ID10073;
                        break;
                    case (int)ItemID.ID3158:
                        pokemonId = (int)PokemonID.ID10089;
                        break;
                    case (int)ItemID.ID3159:
                        pokemonId = (int)PokemonID.ID10108;
                        break;
                    case (int)ItemID.ID3160:
                        pokemonId = (int)PokemonID.ID10127;
                        break;
                    case (int)ItemID.ID3165:
                        pokemonId = (int)PokemonID.ID10178;
                        break;
                    case (int)ItemID.ID3172:
                        pokemonId = (int)PokemonID.ID10191;
                        break;
                    case (int)ItemID.ID3173:
                        pokemonId = (int)PokemonID.ID10207;
                        break;
                }
                PokemonDataInDB pd = PokemonMgr.Instance.GetPokemonDataInDB(pokemonId);
                ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(pd.image, groupId, (tex) =>
                {
                    tex_pokemon.mainTexture = tex;
                    tex_pokemon.MakePixelPerfect();
                    tex_pokemon.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                });
                // Builds a PokemonData from the database entry and adds it to the save data at the
                // moment the image swaps.
                PokemonData p = pd.RandomPokemon(1);
                DataManager.I.currData.CapturePokemon(p);
                lab_fuhuaEnd.gameObject.SetActive(true);
                lab_fuhuaEnd.text = string.Format(Localization.Get("k1813"), pd.GetName());
                lab_clickContinue.SetActive(true);
                isPlaySound = true;
                ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.EvolveEnd);
            }
            yield return null;
        }
        // The continue button gets its handler only after the effect has stopped playing.
        UIEventListener.Get(continueBtn).onClick = (go) =>
        {
            audioMgr.ClickPlay(SoundType.Click);
            GameUIControl.Instance.DeletePanel(this.gameObject);
        };
    }
}
