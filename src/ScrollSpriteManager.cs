/*
 * Builds the row of draggable module sprites inside a grid, for the warehouse or the pitstop as
 * chosen by currentState at start. The warehouse gets every module type and level for the
 * hovercraft's homeworld, ordered by type or by level. The pitstop gets a few buyable modules, two
 * or three depending on the character. They are taken from level value 2 down to 0, with random
 * picks within each level. A coroutine then repositions the grid. Each reported sprite destruction
 * counts numOfScrollSprites down, and reaching zero at the pitstop can fire the static GoToRace
 * event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#region Scroll Sprite Manager

public class ScrollSpriteManager : MyMonoBehaviour {

    #region Public Members

    // Sort order

    public enum SortOrder { Level, Type };

    // Scroll sprites

    public GameObject scrollSpritePrefab;
    public GameObject grid;

    // Creation Data

    private int numOfScrollSprites = 9;
    /// <summary>
    /// The array's length is set by whichever initializer ran last.
    /// </summary>
    public GameObject[] scrollSprites { get; private set; }

    // States

    public GameController.States currentState;
    /// <summary>
    /// Only the warehouse layout uses this ordering.
    /// </summary>
    public SortOrder sortOrder;
    public delegate void GoToRaceDelegate();
    public static event GoToRaceDelegate GoToRace;

    #endregion Public Members

    #region Start, Update, Render

    public override void StartMe()
    {
        if(currentState == GameController.States.WAREHOUSE)
            initializeWarehouseScrollSprites();
        else if (currentState == GameController.States.PITSTOP)
            initializePitstopScrollSprites();
    }

    public override void UpdateMe()
    {

    }

    public override void RenderMe(float sizefactor)
    {

    }

    #endregion Start, Update, Render

    #region Public Functionality

    public void initializeWarehouseScrollSprites()
    {
        
        // The array gets numOfScrollSprites slots, nine unless a pitstop method has changed it.
        // Each non-ALL type and level pair takes one slot, so the number of pairs must not exceed
        // it.
        scrollSprites = new GameObject[numOfScrollSprites];
        int counter = 0;
        switch (sortOrder)
        {
            // With Type order, all levels of the first type come first; Level order swaps the
            // loops so all types of the first level come first.
            case SortOrder.Type:
                foreach (ModuleManager.ModuleType type in System.Enum.GetValues(typeof(ModuleManager.ModuleType)))
                {
                    if (type != ModuleManager.ModuleType.ALL)
                    {
                        foreach (ModuleManager.Levels level in System.Enum.GetValues(typeof(ModuleManager.Levels)))
                        {
                            if (level != ModuleManager.Levels.ALL)
                            {
                                scrollSprites[counter] = instantiateScrollSprite(type, level, Singleton<Hovercraft>.Instance.Homeworld, counter);
                                counter++;
                            }
                        }
                    }
                }
                break;
            case SortOrder.Level:
                foreach (ModuleManager.Levels level in System.Enum.GetValues(typeof(ModuleManager.Levels)))
                {
                    if (level != ModuleManager.Levels.ALL)
                    {
                        foreach (ModuleManager.ModuleType type in System.Enum.GetValues(typeof(ModuleManager.ModuleType)))
                        {
                            if (type != ModuleManager.ModuleType.ALL)
                            {
                                scrollSprites[counter] = instantiateScrollSprite(type, level, Singleton<Hovercraft>.Instance.Homeworld, counter);
                                counter++;
                            }
                        }
                    }
                }
                break; 
        }
        
        // Even with zero delay, the grid is repositioned only after the coroutine resumes from its
        // yield, not during this call.
        StartCoroutine(alignScrollSprites(0.0f));
    }

    public void initializePitstopScrollSprites()
    {
        LevelPrioritizedSprites();
        StartCoroutine(alignScrollSprites(0.0f));
    }

    public void LevelPrioritizedSprites()
    {
		// These counts are cast straight to enum values, so values 0 to 2 of Levels and ModuleType
		// must be real entries rather than ALL.
		int level_num = 3; // 3 levels
        int type_num = 3; // 3 module types
		ArrayList[] modulesSortedByLevel = new ArrayList[level_num];

        // Despite its name, this holds a world, which is used as the homeworld of every module
        // considered.
        GameController.Worlds level;
        // Any development state other than OFF makes the part world Earth, whatever the race level
        // is.
        if (Singleton<GameController>.Instance.developmentState != GameController.States.OFF)
            level = GameController.Worlds.Earth;
        else
            level = RaceState.Level;

        int indexCounter = 0;

        // i runs 2, 1, 0, so modulesSortedByLevel[0] holds level-value-2 modules, [1] level 1 and
        // [2] level 0. Only BUYABLE modules are fetched.
        for (int i = level_num - 1; i >= 0; i--)
        {
            modulesSortedByLevel[indexCounter] = new ArrayList();
            for (int j = type_num - 1; j >= 0; j--)
            {
                ModuleConfiguration configuration = new ModuleConfiguration(level, (ModuleManager.ModuleType)j, (ModuleManager.Levels)i);
                ModuleManager.ModuleStatus status = ModuleManager.Instance.GetModuleStatus(configuration.homeworld, configuration.type, configuration.level);
                
                if (status == ModuleManager.ModuleStatus.BUYABLE)
                {
                    modulesSortedByLevel[indexCounter].Add(ModuleManager.Instance.GetModule(configuration));
                }
            }
            indexCounter++;
        }

        // The cap is three when the character's homeworld matches the world, two when it does not,
        // and three when no character exists.
        if (Singleton<Character>.hasInstance)
        {
            numOfScrollSprites = (Singleton<Character>.Instance.homeworld == level) ? 3 : 2;
        }
        else
        {
            numOfScrollSprites = 3;
        }
        
        // instantiate chosen modules
        int maxLevel = numOfScrollSprites;
        int levelListCount = 0;
        scrollSprites = new GameObject[numOfScrollSprites];
        indexCounter = 0;
        bool abort = false;

        // Drains the level lists in order, picking random entries until the cap is reached. For
        // example, with a cap of 3 and lists of 2, 2 and 1, it takes both of list 0, one of list
        // 1, and then aborts.
        for (int j = 0; j < modulesSortedByLevel.Length && !abort; j++)
        {
            levelListCount = modulesSortedByLevel[j].Count;

            while (levelListCount > 0)
            {
                if (indexCounter < numOfScrollSprites)
                {
                    int randomValue = Random.Range(0, levelListCount);
                    Module module = (Module)modulesSortedByLevel[j][randomValue];

                    scrollSprites[indexCounter] = instantiateScrollSprite(module.Type, module.level, module.world, indexCounter);
                    scrollSprites[indexCounter].GetComponent<BoxCollider>().enabled = true;

                    indexCounter++;
                    // The fetched module serves only as a template: once its type, level and world
                    // are copied to a sprite, it is destroyed and removed so it cannot be picked
                    // again.
                    Destroy(module.gameObject);
                    modulesSortedByLevel[j].RemoveAt(randomValue);
                    levelListCount -= 1;
                }
                else
                {
                    abort = true;
                    break;
                }
            }
        }
        // Becomes the number of sprites actually created, possibly fewer than the cap, and
        // OnScrollSpriteDestroyed counts down from this value.
        numOfScrollSprites = indexCounter;

        // Destroys the fetched modules that were never picked.
        for (int i = 0; i < modulesSortedByLevel.Length; i++)
        {
            foreach (Module module in modulesSortedByLevel[i])
            {
                if (module != null)
                {
                    Debug.Log("Destroying " + module.name);
                    Destroy(module.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Collects every buyable module for the world, then fills each slot with a random pick. Picks
    /// are not removed, so one module can appear in several slots. When nothing is buyable, it
    /// returns before touching scrollSprites or numOfScrollSprites.
    /// </summary>
    public void RandomScrollSprites()
    {
        ArrayList tempArrayList = new ArrayList();
        int buyableCounter = 0;
        GameController.Worlds level;

        if (Singleton<GameController>.Instance.developmentState != GameController.States.OFF)
            level = GameController.Worlds.Earth;
        else
            level = RaceState.Level;
 
        foreach (ModuleManager.ModuleType type in System.Enum.GetValues(typeof(ModuleManager.ModuleType)))
        {
            if (type != ModuleManager.ModuleType.ALL)
            {
                foreach (ModuleManager.Levels modLevel in System.Enum.GetValues(typeof(ModuleManager.Levels)))
                {
                    if (modLevel != ModuleManager.Levels.ALL)
                    {
                        ModuleConfiguration configuration = new ModuleConfiguration(level, type, modLevel);
                        ModuleManager.ModuleStatus status = ModuleManager.Instance.GetModuleStatus(configuration.homeworld, configuration.type, configuration.level);

                        if (status == ModuleManager.ModuleStatus.BUYABLE)
                        {
                            tempArrayList.Add(ModuleManager.Instance.GetModule(configuration));
                        }
                    }
                }
            }
        }

        // if there are no modules to create, just return. i.e the player has all module combinations at the planet
        if (tempArrayList.Count == 0)
            return;

        // else create the scroll sprites proceed
        int buyableCount = tempArrayList.Count;

        if (Singleton<Character>.hasInstance)
        {
            numOfScrollSprites = (Singleton<Character>.Instance.homeworld == level) ? 3 : 2;
        }
        else
        {
            numOfScrollSprites = 3;
        }

	    scrollSprites = new GameObject[numOfScrollSprites];
        buyableCounter = 0;

        for (; buyableCounter < numOfScrollSprites; buyableCounter++)
        {
            Module module = (Module)tempArrayList[Random.Range(0, buyableCount)];
            scrollSprites[buyableCounter] = instantiateScrollSprite(module.Type, module.level, module.world, buyableCounter);
        }

        // Destroy all the leftover modules that were used for reference
        foreach (Module module in tempArrayList) {
            Destroy(module.gameObject);
        }
    }

    public GameObject instantiateScrollSprite(ModuleManager.ModuleType moduleType, ModuleManager.Levels moduleLevel,
                                              GameController.Worlds moduleWorld, int count)
    {
        GameObject scrollSprite = Instantiate(scrollSpritePrefab) as GameObject;
        // The name is the prefix plus the raw count, so count 12 gives "ScrollSprite_012".
        scrollSprite.name = "ScrollSprite_0" + count;
        ScrollSprite scrollSpriteScript = scrollSprite.GetComponent<ScrollSprite>();
        scrollSprite.transform.parent = grid.transform;
        scrollSpriteScript.transform.localScale = Vector3.one;
        scrollSpriteScript.transform.localPosition = new Vector3(0.0f, 0.1f, 0.0f);
        // The sprite is started before updateScrollSprite receives its module data.
        scrollSpriteScript.StartMe();
        scrollSpriteScript.updateScrollSprite(moduleType, moduleLevel, moduleWorld);
        scrollSpriteScript.spriteType = currentState;

        // At the pitstop the dragged sprite itself moves, with no drag restriction. In the
        // warehouse a drag produces a clone, so the list itself stays unchanged.
        switch (currentState)
        {
            case GameController.States.PITSTOP:
                
                scrollSpriteScript.GetComponent<UIDragDropItem>().cloneOnDrag = false;
                scrollSpriteScript.GetComponent<UIDragDropItem>().restriction = UIDragDropItem.Restriction.None;
                
                break;
            case GameController.States.WAREHOUSE:
                
                scrollSpriteScript.GetComponent<UIDragDropItem>().cloneOnDrag = true;
                
                break;
        }

        return scrollSprite;
    }

    IEnumerator alignScrollSprites(float delay)
    {
        yield return new WaitForSeconds(delay);
        UIGrid uiGrid = grid.GetComponent<UIGrid>();

        // This first reposition runs before animateSmoothly is set, so the initial layout is
        // placed directly and only later repositions animate.
        uiGrid.Reposition();

        if (currentState == GameController.States.WAREHOUSE)
            gameObject.GetComponent<UIScrollView>().enabled = true;

        if (currentState == GameController.States.PITSTOP)
            uiGrid.animateSmoothly = true;
    }

    #endregion Private Functionality

    private void OnEnable()
    {
        WarehouseHovercraft.OnScrollSpriteDestroyed += OnScrollSpriteDestroyed;
    }

    private void OnDisable()
    {
        WarehouseHovercraft.OnScrollSpriteDestroyed -= OnScrollSpriteDestroyed;
    }

    public void OnScrollSpriteDestroyed()
    {
        // Counts down from how many sprites were actually made.
        numOfScrollSprites--;

        // Fires only at the pitstop, once the count reaches zero, while the hovercraft's
        // modules-left value is not 6 and at least one listener is subscribed.
        if (numOfScrollSprites == 0 && currentState == GameController.States.PITSTOP && Singleton<Hovercraft>.Instance.getModulesLeft() != 6 && GoToRace != null)
        {
            Debug.Log("Sprites are over, GoToRace event called");
            GoToRace();
        }
    }
}

#endregion Scroll Sprite Manager
