using System.Collections.Generic;
using UnityEngine;
using Utility;

/// <summary>
/// The game screen: the map of boxes the region sends, the energy that falls through the laws, the
/// views filled from the save, the day clock, and the offers of recipes and regions.
/// </summary>
public class BoxMapManager : SingletonMonoBehaviour<BoxMapManager>
{
    public PropertiesPanel propertiesPanel;
    public CurrElixirPanel currElixirPanel;
    public EquipmentPanel equipmentPanel;
    public EquipmentEachEffectPanel equipmentEachEffectPanel;
    /// <summary>
    /// The pie chart of the place view; its movetime paces the energy trails too.
    /// </summary>
    public CircularChartManager cbaS;
    public PlaceUIObj placeUIObj;
    public RecipeUIObj recipeUIObj;
    public EnemyUIObj enemyUIObj;
    public GuidePanel guidePanel;
    public LuesPanel luesPanel;
    public NewRecipePanel newRecipePanel;
    public NewPlacePanel newPlacePanel;

    /// <summary>
    /// One grid for each column of the law grid, holding up to columnSize boxes.
    /// </summary>
    public List<UIGrid> columns;
    public int columnSize = 4;
    public GameObject boxObj;
    public GameObject trailObj;
    /// <summary>
    /// Seconds of play to a day.
    /// </summary>
    public float dayTime = 1;

    private float m_dayTimer;
    private Recipe m_currRecipe;
    private Recipe m_offerRecipe;
    private PlaceEntity m_offerPlace;
    private List<BoxUIObj> m_boxObjs = new List<BoxUIObj>();

    private PlayerDateConfig data { get { return PlayerDateConfig.currData; } }

    private PlayerEntity player { get { return PlayerEntity.instanse; } }

    private void Awake()
    {
        EventManager.Instance.AddEventListener(EventID.PlayerLevelUp, OnPlayerLevelUp);
        EventManager.Instance.AddEventListener(EventID.PlayerUseElixir, OnPlayerUseElixir);
        EventManager.Instance.AddEventListener(EventID.RecipeAlter, OnRecipeAlter);
        EventManager.Instance.AddEventListener(EventID.RecipeComplate, OnRecipeComplate);
        EventManager.Instance.AddEventListener(EventID.PlaceAlter, OnPlaceAlter);
    }

    private void Update()
    {
        m_dayTimer += Time.deltaTime;
        while (m_dayTimer >= dayTime)
        {
            m_dayTimer -= dayTime;
            Singleton<GameDateManager>.Instance.DayPass();
        }
    }

    /// <summary>
    /// Shows the board and fills every view from the save; an unconfirmed rank-up opens again. A new
    /// game starts at day 0 and drops the last game's recipe and offers; Continue keeps them.
    /// </summary>
    public void OpenPanel()
    {
        gameObject.SetActive(true);
        m_dayTimer = 0;
        if (data.gametime == 0)
        {
            m_currRecipe = null;
            m_offerRecipe = null;
            m_offerPlace = null;
        }

        StoryPanel.Instance.InitPanel();
        propertiesPanel.InitPanel();
        equipmentPanel.InitPanel();
        currElixirPanel.Refresh();
        for (int i = 0; i < player.usedElixir.Count; i++)
        {
            currElixirPanel.elixirUiObjs[i].InitUIObj(player.usedElixir[i]);
        }
        placeUIObj.InitUIObj(data.placeEntity);
        recipeUIObj.Init(m_currRecipe);
        enemyUIObj.gameObject.SetActive(false);

        Singleton<ObjectPoolManager>.Instance.DormantPool(trailObj.name);
        Singleton<ObjectPoolManager>.Instance.DormantPool(boxObj.name);
        m_boxObjs.Clear();
        foreach (var box in data.boxList)
        {
            ShowBox(box);
        }

        guidePanel.InitGuidePanel();
        if (data.luesData.level > 0)
        {
            luesPanel.OpenPanel();
        }
    }

    /// <summary>
    /// Saves, ends the guide and goes back to the start panel.
    /// </summary>
    public void Back_Click()
    {
        data.Save();
        guidePanel.ResetGuidePanel();
        gameObject.SetActive(false);
        StartPanel.Instance.OpenPanel();
    }

    public bool isBoxFull
    {
        get
        {
            for (int x = 0; x < EquipmentControler.wx; x++)
            {
                if (data.GetBoxCount(x) < columnSize)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Puts a box carrying item into a random column that has room.
    /// </summary>
    public void AddBox(BoxType type, object item = null)
    {
        var free = new List<int>();
        for (int x = 0; x < EquipmentControler.wx; x++)
        {
            if (data.GetBoxCount(x) < columnSize)
            {
                free.Add(x);
            }
        }
        if (free.Count == 0)
        {
            return;
        }
        var box = new BoxEntity
        {
            x = free[Random.Range(0, free.Count)],
            type = type,
            elixir = item as Elixir,
            equipment = item as Equipment,
            enemy = item as EnemyEntity,
        };
        data.boxList.Add(box);
        ShowBox(box);
    }

    private void ShowBox(BoxEntity box)
    {
        var obj = (BoxUIObj)Singleton<ObjectPoolManager>.Instance.Acquire(boxObj, columns[box.x].transform);
        obj.entity = box;
        obj.SetType((int)box.type);
        switch (box.type)
        {
            case BoxType.Enemy:
                obj.SetValue(box.enemy.name);
                break;
            case BoxType.Elixir:
                obj.SetValue(box.elixir.name);
                break;
            case BoxType.Equipment:
                obj.SetValue(box.equipment.name);
                break;
            default:
                obj.SetValue(GlobleHelper.GetTalentStr((int)box.type));
                break;
        }
        m_boxObjs.Add(obj);
        columns[box.x].Reposition();
    }

    private void RemoveBox(BoxEntity box)
    {
        data.boxList.Remove(box);
        var obj = m_boxObjs.Find((each) => each.entity == box);
        if (obj != null)
        {
            m_boxObjs.Remove(obj);
            obj.entity = null;
            Singleton<ObjectPoolManager>.Instance.Recycle(obj);
            columns[box.x].Reposition();
        }
        EventManager.Instance.DispatchEvent(EventID.BoxCollect, box);
    }

    /// <summary>
    /// Each day the region sends one box while the map has room, an enemy when one is found; every
    /// fifth day (one slice of the calendar) it makes an offer.
    /// </summary>
    public void DayRefresh()
    {
        if (!isBoxFull)
        {
            EnemyEntity enemy = data.placeEntity.FindEnemy();
            if (enemy != null)
            {
                AddBox(BoxType.Enemy, enemy);
            }
            else
            {
                AddBox(data.placeEntity.GetBoxId());
            }
        }
        if (data.gametime % 5 == 0)
        {
            Offer();
        }
    }

    /// <summary>
    /// With no current recipe, an item of the region becomes a recipe on offer, or, when the region has
    /// none left, a new region does. An offer kept by Retain comes again; Use and Quit end it.
    /// </summary>
    private void Offer()
    {
        if (m_currRecipe != null || newRecipePanel.gameObject.activeSelf || newPlacePanel.gameObject.activeSelf)
        {
            return;
        }
        if (m_offerRecipe == null && m_offerPlace == null)
        {
            Itembasic item = data.placeEntity.GetItemEntity();
            placeUIObj.Refresh();
            if (item != null)
            {
                m_offerRecipe = NewRecipe(item);
            }
            else
            {
                m_offerPlace = new PlaceEntity();
                m_offerPlace.InitPlaceEntity(player.level);
            }
        }
        if (m_offerRecipe != null)
        {
            newRecipePanel.OpenPanel(m_offerRecipe, () => m_offerRecipe = null);
        }
        else
        {
            newPlacePanel.OpenPanel(m_offerPlace, () => m_offerPlace = null);
        }
    }

    /// <summary>
    /// The item is the recipe's product; a herb's recipe needs its own elements, a law's any.
    /// </summary>
    private Recipe NewRecipe(Itembasic item)
    {
        var elixir = item as Elixir;
        var recipe = new Recipe(elixir != null ? RecipeType.Elixir : RecipeType.Equipment, player.level);
        recipe.elixir = elixir;
        recipe.equipment = item as Equipment;
        recipe.InitNeed(elixir != null ? elixir.talentIds : new List<int>(), player.level, recipe.rare);
        return recipe;
    }

    /// <summary>
    /// A click on the current recipe's view makes it when it is finished.
    /// </summary>
    public void Recipe_Click()
    {
        if (m_currRecipe != null)
        {
            m_currRecipe.TapJugle();
        }
    }

    /// <summary>
    /// Energy drops into the law grid at its column; a herb or law opens its panel, which removes the
    /// box when it is used or given up; an enemy takes a strike and goes at 0 hp.
    /// </summary>
    public void TapBox(BoxEntity box)
    {
        switch (box.type)
        {
            case BoxType.Enemy:
                box.enemy.hp -= player.tapValue;
                enemyUIObj.gameObject.SetActive(true);
                enemyUIObj.Refresh(box.enemy);
                if (box.enemy.hp <= 0)
                {
                    RemoveBox(box);
                }
                break;
            case BoxType.Elixir:
                NewElixirPanel.Instance.OpenPanel(box.elixir, () => RemoveBox(box));
                break;
            case BoxType.Equipment:
                equipmentPanel.OpenNewEquipmentPanel(box.equipment, () => RemoveBox(box));
                break;
            default:
                RemoveBox(box);
                var energy = new BoxEntity { x = box.x, type = box.type };
                Flow(energy, new List<Vector2Int> { new Vector2Int(box.x, EquipmentControler.wy) }, new List<BoxType> { box.type }, Vector2Int.down, 0);
                break;
        }
    }

    /// <summary>
    /// Moves the energy a cell at a time along dir. A cell of a law in the law grid gives the next
    /// directions (none: it absorbs the energy); each one past the first forks a branch that carries a
    /// copy of the path so far. Energy that leaves at the bottom or is absorbed reaches the player;
    /// energy that leaves at a side is lost.
    /// </summary>
    private void Flow(BoxEntity box, List<Vector2Int> points, List<BoxType> types, Vector2Int dir, int startStep)
    {
        while (true)
        {
            var point = points[points.Count - 1] + dir;
            points.Add(point);
            types.Add(box.type);
            if (point.y < 0)
            {
                break;
            }
            if (point.x < 0 || point.x >= EquipmentControler.wx || point.y >= EquipmentControler.wy)
            {
                Trail(box, points, types, startStep, false);
                return;
            }
            EquipmentEachBox each = player.equipmentControler.GetEachBox(point);
            if (each == null)
            {
                dir = Vector2Int.down;
                continue;
            }
            List<Vector2Int> dirs = each.AcrossBox(box);
            types[types.Count - 1] = box.type;
            if (dirs == null)
            {
                break;
            }
            for (int i = 1; i < dirs.Count; i++)
            {
                var branch = new BoxEntity { x = box.x, type = box.type, crossEquipmentList = new List<EquipmentEachBox>(box.crossEquipmentList) };
                Flow(branch, new List<Vector2Int>(points), new List<BoxType>(types), dirs[i], points.Count - 1);
            }
            dir = dirs[0];
        }
        Trail(box, points, types, startStep, true);
    }

    /// <summary>
    /// Draws a branch from the step where it forked, once the energy has got there; when it ends,
    /// energy that reached the player gives experience and counts for the current recipe.
    /// </summary>
    private void Trail(BoxEntity box, List<Vector2Int> points, List<BoxType> types, int startStep, bool reached)
    {
        if (startStep == 0)
        {
            StartTrail(box, points, types, startStep, reached);
            return;
        }
        Singleton<TimerManager>.Instance.AddTimer(startStep * cbaS.movetime, () =>
        {
            if (gameObject.activeSelf)
            {
                StartTrail(box, points, types, startStep, reached);
            }
        }, Timer.TimerType.GameTimeUpdate);
    }

    private void StartTrail(BoxEntity box, List<Vector2Int> points, List<BoxType> types, int startStep, bool reached)
    {
        var trail = (TrailRendererObj)Singleton<ObjectPoolManager>.Instance.Acquire(trailObj, equipmentPanel.equipGrid.transform);
        trail.StartMove(types, points, startStep, () =>
        {
            if (!reached)
            {
                return;
            }
            player.AddExp(box.type == BoxType.Normal ? player.tapValue : player.GetTalent((int)box.type));
            propertiesPanel.RefreshLevel();
            if (m_currRecipe != null)
            {
                m_currRecipe.ReduceNeed((int)box.type, 1);
            }
        });
    }

    /// <summary>
    /// The carried herbs give their counts to the talents, fly to the properties boxes and leave the
    /// slots; then the rank-up panel opens.
    /// </summary>
    private void OnPlayerLevelUp(object[] args)
    {
        var counts = new int[5];
        foreach (var elixir in player.usedElixir)
        {
            for (int i = 0; i < elixir.talentIds.Count; i++)
            {
                counts[elixir.talentIds[i] - 1] += elixir.addCounts[i];
            }
        }
        player.AddTalent(counts);
        currElixirPanel.PlayerLevelUp();
        player.usedElixir.Clear();
        luesPanel.OpenPanel();
    }

    private void OnPlayerUseElixir(object[] args)
    {
        propertiesPanel.RefreshPanel(true);
    }

    /// <summary>
    /// A recipe sent with the event becomes the current one; the view follows its counts.
    /// </summary>
    private void OnRecipeAlter(object[] args)
    {
        if (args.Length > 0)
        {
            m_currRecipe = args[0] as Recipe;
        }
        recipeUIObj.Init(m_currRecipe);
    }

    private void OnRecipeComplate(object[] args)
    {
        m_currRecipe = null;
        recipeUIObj.Init(null);
    }

    private void OnPlaceAlter(object[] args)
    {
        placeUIObj.InitUIObj(data.placeEntity);
    }
}
