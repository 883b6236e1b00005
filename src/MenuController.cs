/*
 * Builds the level-select menu and loads the game scene. Awake fills Levels with one button per
 * level, grouped into grid blocks of CountInGroup, and sizes the strip to fit them. OpenLevels
 * then unlocks and marks buttons from saved progress. Swipe pages the strip by 1200 units and sets
 * the arrow buttons from its position. LoadLevel hides the menus and runs a loading coroutine with
 * a progress bar.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;

public class MenuController : MonoBehaviour
{
    public static MenuController Instance;
    public Sprite lvl_opened;
    public Sprite lvl_completed;
    public RectTransform Levels;
    public RectTransform Scroll;
    public LvlButton PrefabBtn;
    public GridLayoutGroup PrefabBlock;

    public List<LvlButton> lvl_buttons;

    public Button Forw;
    public Button Prew;

    [SerializeField] bool openAllLevels;

    float Spacing;

    public GameObject Loading;
    public GameObject MainMenu;
    public GameObject LevelsContainer; 
    public Slider ProgressBar;
    private GridLayoutGroup GLG_Block;
    [Header("CountLevels = StaticData.Maxlevel")]
    public int CountLevels;
    public int CountInGroup = 15;
    public event System.Action DayTicked;

    private void Awake()
    {
        // Only the first instance claims Instance, but later ones still run the rest of Awake.
        if (Instance == null)
        {
            Instance = this;
        }
        StaticData.Init();
        
        // Any CountLevels set in the inspector is overwritten here with StaticData.MaxLevel.
        CountLevels = StaticData.MaxLevel;
        Forw.interactable = true;
        Prew.interactable = false;
        lvl_buttons = new List<LvlButton>();
        GLG_Block = Instantiate(PrefabBlock);
        GLG_Block.transform.SetParent(Levels);
        GLG_Block.transform.localScale = Vector3.one;
        GLG_Block.name = "Block_1";

        Vector2 newSize = Levels.GetComponent<RectTransform>().sizeDelta;
        GridLayoutGroup grid = Levels.GetComponent<GridLayoutGroup>();
        Spacing = grid.spacing.x;
        // Half the grid spacing goes on each side, using integer division, so a spacing of 25
        // gives padding 12.
        grid.padding.left = (int)Spacing / 2;
        grid.padding.right = (int)Spacing / 2;

        // Integer division reserves one block per full group plus one. With 30 levels and 15 per
        // group, that is 30 / 15 + 1 = 3 block widths, each cellSize.x times constraintCount plus
        // spacing.
        newSize.x = (GLG_Block.cellSize.x * GLG_Block.constraintCount + Spacing) * (CountLevels / CountInGroup + 1);
        Levels.sizeDelta = newSize;

        Scroll.anchoredPosition = new Vector2(1800, 0);
        int groupcount = 1;
        for (int i = 1; i <= CountLevels; i++)
        {
            var button = Instantiate(PrefabBtn);
            button.transform.SetParent(GLG_Block.transform);
            button.transform.localScale = Vector3.one;
            button.Set(i, LoadLevel);
            // A new block starts right after each full group, so with 15 per group button 16 lands
            // in Block_2. When CountLevels is a multiple of CountInGroup, the last block created
            // stays empty.
            if (i % CountInGroup == 0 && i!= 0)
            {
                groupcount++;
                GLG_Block = Instantiate(PrefabBlock);
                GLG_Block.transform.SetParent(Levels);
                GLG_Block.transform.localScale = Vector3.one;
                GLG_Block.name = "Block_" + groupcount;
            }
            
            lvl_buttons.Add(button); 
        }
        OpenLevels();
    }


    public void Swipe(int dir)
    {
        Vector2 pos = Levels.anchoredPosition;
        float total_size = 1200f;
        pos.x -= dir * total_size;
        Levels.anchoredPosition = pos;
       
        // Stepping by 1200 from 0: -1200 and -2400 enable both arrows, -3600 passes -3500 and
        // disables Forw, and 0 disables Prew.
        if(pos.x < -3500)
        {
            Forw.interactable = false;
            Prew.interactable = true;
        }
        if (pos.x > -10)
        {
            Forw.interactable = true;
            Prew.interactable = false;
        }    
        if(pos.x < -10 && pos.x > -3500)
        {
            Forw.interactable = true;
            Prew.interactable = true;
        }
    }
  

    public void OpenLevels()
    {
        int count = 0;
        // Buttons up to HigestLevel, or all of them when openAllLevels is set, get the completed
        // sprite. The current mission's button then gets the opened sprite at index MissionLevel -
        // 1, because levels are numbered from 1.
        if (openAllLevels)
        {
            count = CountLevels;
        }
        else
        {
            count = StaticData.HigestLevel;
        }
        for (int i = 0; i < count; i++)
        {
            lvl_buttons[i].btn.interactable = true;
            lvl_buttons[i].GetComponent<Image>().sprite = lvl_completed;
        }
        // Level 0 is the value LoadSurvive sets, and it has no button.
        if (StaticData.MissionLevel != 0)
        {
            lvl_buttons[StaticData.MissionLevel - 1].btn.interactable = true;
            lvl_buttons[StaticData.MissionLevel - 1].GetComponent<Image>().sprite = lvl_opened;
        }
    }

    public void LoadSurvive()
    {
        StaticData.MissionLevel = 0;
        LoadLevel();
    }
    public void LoadLevel()
    {
        MainMenu.SetActive(false);
        LevelsContainer.SetActive(false);
        Loading.SetActive(true);
        StartCoroutine(cr_LoadLevel());
    }

    /// <summary>
    /// The bar fills over a fixed 3 seconds, counted in fixedDeltaTime steps per frame rather than
    /// from real load progress. The coroutine then waits for the async load to finish.
    /// </summary>
    IEnumerator cr_LoadLevel() {
        
        var ao = SceneManager.LoadSceneAsync("Game");
        var time = 3f;
        var timeCounter = 0f;
        while (timeCounter < time) {
            timeCounter += Time.fixedDeltaTime;
            ProgressBar.value = timeCounter / time;
            yield return null;
        }
        ProgressBar.value = 1;
        while (!ao.isDone) {
            yield return null;
        }
        ao.allowSceneActivation = true;
        yield return null;
    }

    [ContextMenu("Clear")]
    public void ClearData()
    {
        PlayerPrefs.DeleteAll();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Quit();
    }

    public void Quit()
    {
        Application.Quit();
    }

    void OnApplicationQuit()
    {
        // Gold won in the menu (daily reward, wheel, achievements) is kept as the game scene keeps it.
        StaticData.Save();
    }

    internal void tickedDay()
    {
        if (DayTicked != null)
            DayTicked();
    }
}
