// The engine's part: the game's one scene built in code. Each object is named after the field it
// fills and found by its path ("StartPanel/startBtn"); buttons call the handlers a scene would wire.
// Prefabs for pooled objects stay out of the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds every scene object from a slash path and keeps the top-level ones in roots, which Node,
/// Find and PathOf all start from. Build is reached only through Load, which hands it to
/// EngineLoop.LoadScene.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Top-level objects in creation order. Only Node adds to this list, and only when it makes an
    /// object with no parent. Prefab contents are built under a prefab transform, so they never
    /// land here, and Find cannot reach them.
    /// </summary>
    public static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// Each call returns a fresh linear curve from (0,0) to (1,1), so no two fields share one curve
    /// instance.
    /// </summary>
    static AnimationCurve Curve()
    {
        return new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    }

    /// <summary>The object at path under parent (a scene root when parent is null), made where missing.</summary>
    static GameObject Node(string path, Transform parent = null)
    {
        GameObject go = null;
        // Each segment goes down one level. For example, Node("map/columns1", t) after
        // Node("map/columns0", t) reuses the existing t/map and makes only columns1.
        foreach (var name in path.Split('/'))
        {
            var children = parent == null ? roots.Select(r => r.transform) : Children(parent);
            // Only the first child with that name is ever reused, so Node never makes a second
            // sibling of the same name. Calling any helper twice with one path lands on the same
            // object.
            go = children.FirstOrDefault(t => t.name == name)?.gameObject;
            if (go == null)
            {
                go = new GameObject(name);
                // SetParent with worldPositionStays false keeps the new object's local position,
                // not its world position, under the parent.
                if (parent == null) roots.Add(go);
                else go.transform.SetParent(parent, false);
            }
            parent = go.transform;
        }
        return go;
    }

    static IEnumerable<Transform> Children(Transform parent)
    {
        // Runs lazily, so the result reflects the children at the moment it is enumerated.
        for (int i = 0; i < parent.childCount; i++) yield return parent.GetChild(i);
    }

    static T Add<T>(string path, Transform parent = null) where T : Component
    {
        // Always adds a new component, even to an object that already exists, so two Add calls on
        // one path give two components on one object.
        return Node(path, parent).AddComponent<T>();
    }

    static UILabel Label(string path, Transform parent = null)
    {
        return Add<UILabel>(path, parent);
    }

    static GameObject Button(string path, Action onClick, Transform parent = null)
    {
        var go = Node(path, parent);
        // The collider gives clicks something to land on; the handler is then added to the
        // button's onClick list through an EventDelegate.
        go.AddComponent<Collider>();
        go.AddComponent<UIButton>().onClick.Add(new EventDelegate(onClick));
        return go;
    }

    static GameObject Hidden(string path, Transform parent = null)
    {
        var go = Node(path, parent);
        // This also deactivates an object that already existed, so everything below it is inactive
        // in the hierarchy.
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A panel drawn at depth over the board; its full-screen "bg" collider, its first child, takes the
    /// clicks meant for what lies below, as NGUI's background colliders do.
    /// </summary>
    static T Modal<T>(string path, Transform parent, int depth) where T : Component
    {
        var panel = Add<UIPanel>(path, parent);
        panel.depth = depth;
        // bg is made before the caller adds anything, which keeps it the first child. Later Node
        // calls for "bg" under this panel get this same object back.
        Node("bg", panel.transform).AddComponent<Collider>();
        // The panel is hidden only after bg exists, so the whole modal starts closed.
        panel.gameObject.SetActive(false);
        // When T is UIPanel this returns the panel itself; any other T is added beside the panel
        // on the same object.
        return panel.GetComponent<T>() ?? panel.gameObject.AddComponent<T>();
    }

    static BoxUIObj Box(string path, Transform parent = null)
    {
        var box = Add<BoxUIObj>(path, parent);
        // The background sprite is on the box's own object, while the label is on its child
        // "label".
        box.bg = box.gameObject.AddComponent<UISprite>();
        box.label = Label("label", box.transform);
        return box;
    }

    static List<BoxUIObj> Boxes(UIGrid grid, string name, int count)
    {
        // Names run from name0 to name(count-1) under the grid, so Boxes(grid, "boxes", 5) makes
        // boxes0 to boxes4. Callers that drop the returned list still leave the boxes in the
        // hierarchy.
        return Enumerable.Range(0, count).Select(i => Box(name + i, grid.transform)).ToList();
    }

    static GameObject Prefab(string name, Action<Transform> build)
    {
        var prefab = EngineLoop.NewPrefab(name);
        // The build callback fills the prefab through its transform. Node calls that take this
        // transform as parent put their children under the prefab, not into roots.
        build(prefab.transform);
        return prefab;
    }

    static GameObject LabelPrefab(string name)
    {
        return Prefab(name, p =>
        {
            // The pool behaviour and the label share one object, so each pooled copy is a single
            // label.
            p.gameObject.AddComponent<Utility.MonoBehaviourPoolBasic>();
            p.gameObject.AddComponent<UILabel>();
        });
    }

    /// <summary>Builds the scene and loads it: Awake and OnEnable for every active object.</summary>
    public static void Load()
    {
        EngineLoop.LoadScene(Build);
    }

    static void Build()
    {
        var audio = Add<AudioManager>("AudioManager");
        audio.bgmSource = Add<AudioSource>("bgmSource", audio.transform);
        audio.soundSource = Add<AudioSource>("soundSource", audio.transform);

        var popup = Add<PopupPanel>("PopupPanel");
        // The popup layer draws at depth 10, the highest given anywhere here, level with
        // popupMassage, so popups sit over every board panel.
        popup.gameObject.AddComponent<UIPanel>().depth = 10;
        popup.popupObj = Prefab("popupObj", p =>
        {
            var obj = p.gameObject.AddComponent<PopupUIObj>();
            obj.awardObj = Node("awardObj", p);
            obj.awardLabel = Label("awardLabel", obj.awardObj.transform);
            obj.tagObj = Node("tagObj", p);
            obj.tagDes = Label("tagDes", obj.tagObj.transform);
            var move = p.gameObject.AddComponent<TweenPosition>();
            move.to = new Vector3(0, 100);
            // The rise tween to (0, 100) is disabled so that it does not start on its own.
            move.enabled = false;
            obj.tweens = p.gameObject.AddComponent<UIPlayTween>();
            obj.tweens.resetOnPlay = true;
            obj.tweens.onFinished.Add(new EventDelegate(obj.TweenFinish));
        });
        // Modal<UIPanel> hands back the panel itself. The labels and buttons below are added after
        // its bg, and the whole box starts inactive.
        popup.popupMassage = Modal<UIPanel>("popupMassage", popup.transform, 10).gameObject;
        popup.pmlabel = Label("pmlabel", popup.popupMassage.transform);
        popup.confrimlabel = Label("confrimlabel", popup.popupMassage.transform);
        popup.cancellabel = Label("cancellabel", popup.popupMassage.transform);
        // These two buttons are kept in no field. They are reached only through the paths
        // PopupPanel/popupMassage/confrimBtn and PopupPanel/popupMassage/cancelBtn.
        Button("confrimBtn", popup.Click_confrim, popup.popupMassage.transform);
        Button("cancelBtn", popup.Click_cancel, popup.popupMassage.transform);

        // The board is built before StartPanel because the start panel holds a reference to it.
        var board = BuildBoard();

        var start = Add<StartPanel>("StartPanel");
        start.boxMapManager = board;
        start.versionLabel = Label("versionLabel", start.transform);
        start.startBtn = Button("startBtn", start.OnClick_Start, start.transform);
        start.continuBtn = Button("continuBtn", start.OnClick_Continu, start.transform);
        start.rankBtn = Button("rankBtn", start.OnClick_Rank, start.transform);
        start.quitBtn = Button("quitBtn", start.OnClick_Quit, start.transform);
        // A starts inactive. ABtn calls OnClick_A and, like the popup buttons, is kept in no
        // field.
        start.A = Hidden("A", start.transform);
        Button("ABtn", start.OnClick_A, start.transform);
        Add<UIDragDropRoot>("dragDropRoot");

        var game = Add<GameMonoManager>("GameMonoManager");
        // loadSprite is a root of its own, not a child of GameMonoManager, and it starts inactive.
        game.loadSprite = Add<UISprite>("loadSprite");
        game.loadSprite.gameObject.SetActive(false);
    }

    static BoxMapManager BuildBoard()
    {
        // The board root starts inactive, so nothing built under it is active in the hierarchy
        // when the scene loads. All of it stays inactive until the board object is activated.
        var boardObj = Hidden("BoxMapManager");
        var t = boardObj.transform;
        var board = boardObj.AddComponent<BoxMapManager>();
        Button("backBtn", board.Back_Click, t);

        var story = Add<StoryPanel>("storyPanel", t);
        story.rot = Node("rot", story.transform).transform;
        // story.obj and numObj below are separate prefabs built the same way by LabelPrefab.
        story.obj = LabelPrefab("obj");
        story.list = new List<UILabel>();
        story.curve = Curve();

        board.propertiesPanel = BuildProperties(t);
        var numObj = LabelPrefab("numObj");
        // The five controllers share one numObj prefab. They are named randomMoveControler1 to
        // randomMoveControler5, and each id matches its name's suffix.
        for (int id = 1; id <= 5; id++)
        {
            var move = Add<RandomMoveControler>("randomMoveControler" + id, t);
            move.id = id;
            move.numObj = numObj;
        }

        var elixirs = Add<CurrElixirPanel>("currElixirPanel", t);
        elixirs.gameObject.AddComponent<UIPanel>().depth = 3;
        // moveX holds the two x positions. The tween slides from x = -300 to x = -100 over 0.3 s
        // and stays disabled until it is played.
        elixirs.moveX = new Vector2Int(-300, -100);
        elixirs.tweenPosition = elixirs.gameObject.AddComponent<TweenPosition>();
        elixirs.tweenPosition.from = new Vector3(elixirs.moveX.x, 0);
        elixirs.tweenPosition.to = new Vector3(elixirs.moveX.y, 0);
        elixirs.tweenPosition.duration = 0.3f;
        elixirs.tweenPosition.enabled = false;
        elixirs.grid = Add<UIGrid>("grid", elixirs.transform);
        // Three selectable slots, elixirUiObjs0 to elixirUiObjs2, each get their own collider and
        // click handler.
        elixirs.elixirUiObjs = Enumerable.Range(0, 3).Select(i => ElixirSlot("elixirUiObjs" + i, elixirs.grid.transform, true)).ToList();
        Button("bagBtn", elixirs.Btn_click, elixirs.transform);

        var newElixir = Modal<NewElixirPanel>("newElixirPanel", t, 5);
        newElixir.useBtn = Add<UIButton>("useBtn", newElixir.transform);
        // This slot is not selectable, so it gets no collider and no click handler.
        newElixir.elixirUiObj = ElixirSlot("elixirUiObj", newElixir.transform, false);
        Button("quitBtn", newElixir.QuitBtn_Click, newElixir.transform);
        Button("retainBtn", newElixir.RetainBtn_Click, newElixir.transform);

        board.equipmentPanel = BuildEquipment(t);
        // Depth 9 puts this detail box over the depth 5 and 7 modals and under the popup layer at
        // 10.
        var effect = Modal<EquipmentEachEffectPanel>("equipmentEachEffectPanel", t, 9);
        effect.sprite = Add<UISprite>("sprite", effect.transform);
        effect.label = Label("label", effect.transform);
        // Node finds the bg that Modal already made, so the UIButton goes on that collider object
        // and a click on the backdrop calls OnBGClick.
        Node("bg", effect.transform).AddComponent<UIButton>().onClick.Add(new EventDelegate(effect.OnBGClick));
        board.equipmentEachEffectPanel = effect;

        board.placeUIObj = Place("placeUIObj", t);
        // cbaS is the chart inside placeUIObj. Its move time of 0.1 replaces the 0.5 that Place
        // gave it, while the chart in newPlaceObj keeps 0.5.
        board.cbaS = board.placeUIObj.cchart;
        board.cbaS.movetime = 0.1f;

        board.recipeUIObj = Recipe("recipeUIObj", t);
        // The recipe object itself is the click target, and clicking it calls Recipe_Click.
        board.recipeUIObj.gameObject.AddComponent<Collider>();
        board.recipeUIObj.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(board.Recipe_Click));

        var enemy = Add<EnemyUIObj>("enemyUIObj", t);
        enemy.hpslider = Add<UISlider>("hpslider", enemy.transform);
        enemy.hplabel = Label("hplabel", enemy.transform);
        enemy.attlabel = Label("attlabel", enemy.transform);
        enemy.nameLabel = Label("nameLabel", enemy.transform);
        board.enemyUIObj = enemy;

        var guide = Add<GuidePanel>("guidePanel", t);
        // Both guide objects start inactive, stored in the order objs0, objs1.
        guide.objs = new List<GameObject> { Hidden("objs0", guide.transform), Hidden("objs1", guide.transform) };
        board.guidePanel = guide;

        board.luesPanel = BuildLues(t);

        var newRecipe = Modal<NewRecipePanel>("newRecipePanel", t, 5);
        newRecipe.elixirObj = Node("elixirObj", newRecipe.transform);
        newRecipe.elixirRUiObj = Recipe("elixirRUiObj", newRecipe.elixirObj.transform);
        newRecipe.equipmentObj = Node("equipmentObj", newRecipe.transform);
        newRecipe.equipmentRUiObj = Recipe("equipmentRUiObj", newRecipe.equipmentObj.transform);
        Button("useBtn", newRecipe.Use_Click, newRecipe.transform);
        Button("quitBtn", newRecipe.QuitBtn_Click, newRecipe.transform);
        Button("retainBtn", newRecipe.RetainBtn_Click, newRecipe.transform);
        board.newRecipePanel = newRecipe;

        var newPlace = Modal<NewPlacePanel>("newPlacePanel", t, 5);
        newPlace.newPlaceObj = Place("newPlaceObj", newPlace.transform);
        // btns keeps the three button objects in the order use, quit, retain.
        newPlace.btns = new List<GameObject>
        {
            Button("useBtn", newPlace.Use_Click, newPlace.transform),
            Button("quitBtn", newPlace.QuitBtn_Click, newPlace.transform),
            Button("retainBtn", newPlace.RetainBtn_Click, newPlace.transform),
        };
        newPlace.moveTime = 0.5f;
        newPlace.curve = Curve();
        board.newPlacePanel = newPlace;

        // One vertical grid is made for each column x from 0 to EquipmentControler.wx - 1. All of
        // them share the single map node that Node makes on the first pass, giving paths such as
        // BoxMapManager/map/columns0.
        board.columns = Enumerable.Range(0, EquipmentControler.wx).Select(x =>
        {
            var column = Add<UIGrid>("map/columns" + x, t);
            column.arrangement = UIGrid.Arrangement.Vertical;
            return column;
        }).ToList();
        // The board cell prefab repeats Box's layout and adds a collider so that cells take
        // clicks.
        board.boxObj = Prefab("boxObj", p =>
        {
            var box = p.gameObject.AddComponent<BoxUIObj>();
            box.bg = p.gameObject.AddComponent<UISprite>();
            box.label = Label("label", p);
            p.gameObject.AddComponent<Collider>();
        });
        board.trailObj = Prefab("trailObj", p =>
        {
            var trail = p.gameObject.AddComponent<TrailRendererObj>();
            trail.tr = p.gameObject.AddComponent<TrailRenderer>();
            trail.tr.time = 0.3f;
        });
        board.currElixirPanel = elixirs;
        return board;
    }

    static PropertiesPanel BuildProperties(Transform t)
    {
        var properties = Add<PropertiesPanel>("propertiesPanel", t);
        properties.grid = Add<UIGrid>("grid", properties.transform);
        // Five boxes, boxes0 to boxes4, are made. The list is not kept, so only the hierarchy
        // holds them.
        Boxes(properties.grid, "boxes", 5);
        properties.moveTime = 0.5f;
        properties.movecurve = Curve();
        var slider = Add<MainSlideUIObj>("levelSlider", properties.transform);
        slider.expSlider = Add<UISlider>("expSlider", slider.transform);
        slider.expLabel = Label("expLabel", slider.transform);
        slider.fore = Add<UITexture>("fore", slider.transform);
        slider.backg = Add<UITexture>("backg", slider.transform);
        slider.levelSliderMoveTime = 0.5f;
        slider.levelSliderCurve = Curve();
        properties.levelSlider = slider;
        return properties;
    }

    static ElixirUIObj ElixirSlot(string path, Transform parent, bool selectable)
    {
        var slot = Add<ElixirUIObj>(path, parent);
        // Only selectable slots get a collider and On_SelectClick; a display-only slot takes no
        // clicks.
        if (selectable)
        {
            slot.gameObject.AddComponent<Collider>();
            slot.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(slot.On_SelectClick));
        }
        slot.allObj = Node("allObj", slot.transform);
        // A label is assigned here, so this name is the slot's own label field. The object keeps
        // the name it got from its path.
        slot.name = Label("name", slot.allObj.transform);
        slot.grid = Add<UIGrid>("grid", slot.allObj.transform);
        Boxes(slot.grid, "boxes", 2);
        // One object carries both the stars control and its grid, with the six sprites star0 to
        // star5 as children of that grid.
        slot.stars = Add<UIStarsGridContorl>("stars", slot.allObj.transform);
        slot.stars.grid = slot.stars.gameObject.AddComponent<UIGrid>();
        for (int i = 0; i < 6; i++) Add<UISprite>("star" + i, slot.stars.transform);
        // The scale-up tween, to 1.2, sits on a child that starts inactive.
        slot.tween = Add<TweenScale>("tween", slot.transform);
        slot.tween.to = new Vector3(1.2f, 1.2f, 1);
        slot.tween.gameObject.SetActive(false);
        return slot;
    }

    static EquipmentPanel BuildEquipment(Transform t)
    {
        var panel = Add<EquipmentPanel>("equipmentPanel", t);
        var p = panel.transform;
        // The equipped grid draws at depth 2 and the bag at depth 4, so the bag is drawn over it.
        panel.equipmentsPanel = Add<UIPanel>("equipmentsPanel", p);
        panel.equipmentsPanel.depth = 2;
        panel.equipGrid = Add<UIGrid>("equipGrid", panel.equipmentsPanel.transform);
        panel.bagPanel = Add<UIPanel>("bagPanel", p);
        panel.bagPanel.depth = 4;
        panel.bagGrid = Add<UIGrid>("bagGrid", panel.bagPanel.transform);
        // Both grids use cells 103 wide and 105 high.
        foreach (var grid in new[] { panel.equipGrid, panel.bagGrid })
        {
            grid.cellWidth = 103;
            grid.cellHeight = 105;
        }
        panel.equipEmptys = Emptys("equipEmptys", panel.equipGrid.transform);
        panel.bagEmptys = Emptys("bagEmptys", panel.bagGrid.transform);
        // The bag panel slides in y from -300 to -100 over 0.3 s and stays disabled until it is
        // played.
        panel.tp = panel.bagPanel.gameObject.AddComponent<TweenPosition>();
        panel.tp.from = new Vector3(0, -300);
        panel.tp.to = new Vector3(0, -100);
        panel.tp.duration = 0.3f;
        panel.tp.enabled = false;

        panel.newequipPanel = Modal<UIPanel>("newequipPanel", p, 5);
        panel.guideOBJ = Node("guideOBJ", panel.newequipPanel.transform);
        Button("closeBtn", panel.CloseNewEquipmentPanel, panel.newequipPanel.transform);
        Button("destoryBtn", panel.OnClick_Destory, panel.newequipPanel.transform);
        panel.equipPoint = Add<UIPlayTween>("equipPoint", panel.newequipPanel.transform);
        // The point pops from half scale over 0.2 s and stays disabled until it is played.
        var pop = panel.equipPoint.gameObject.AddComponent<TweenScale>();
        pop.from = new Vector3(0.5f, 0.5f, 1);
        pop.duration = 0.2f;
        pop.enabled = false;
        Button("bagBtn", panel.BagStageChange_Click, p);
        // A collider region drawn at depth 8 and marked by the tag EquipDestory. Any tag
        // comparison against it must use exactly this spelling.
        var destory = Add<Collider>("destoryArea", p).gameObject;
        destory.AddComponent<UIPanel>().depth = 8;
        destory.tag = "EquipDestory";

        var eachBoxObj = Prefab("eachBoxObj", c =>
        {
            var cell = c.gameObject.AddComponent<EquipmentEachBoxUIObj>();
            c.gameObject.AddComponent<EquipmentEachDragControler>();
            c.gameObject.AddComponent<Collider>();
            cell.bgSprite = c.gameObject.AddComponent<UISprite>();
            cell.deslabel = Label("deslabel", c);
            cell.sprite = Add<UISprite>("sprite", c);
            // Each cell has three end arrows, endArrows0 to endArrows2, and one normal arrow, all
            // direct children of the cell.
            cell.endArrows = Enumerable.Range(0, 3).Select(i => Arrow("endArrows" + i, c)).ToList();
            cell.normalArrows = new List<GameObject> { Arrow("normalArrows0", c) };
        });
        // equipObj refers to the eachBoxObj prefab. Instantiate remaps only references that point
        // inside the cloned tree, so every clone of equipObj still points at this one prefab.
        panel.equipObj = Prefab("equipObj", e => e.gameObject.AddComponent<EquipmentUIObj>().eachBoxObj = eachBoxObj);
        return panel;
    }

    static List<EmptyBoxUIObj> Emptys(string name, Transform grid)
    {
        // This makes wx * wy cells, each with a collider, named from name0 upward. For example, a
        // wx of 3 and a wy of 4 would give name0 to name11.
        return Enumerable.Range(0, EquipmentControler.wx * EquipmentControler.wy).Select(i =>
        {
            var empty = Add<EmptyBoxUIObj>(name + i, grid);
            empty.gameObject.AddComponent<Collider>();
            return empty;
        }).ToList();
    }

    static GameObject Arrow(string name, Transform parent)
    {
        var arrow = Node(name, parent);
        Add<UISprite>("line", arrow.transform);
        Add<UISprite>("head", arrow.transform);
        return arrow;
    }

    static PlaceUIObj Place(string path, Transform parent)
    {
        var place = Add<PlaceUIObj>(path, parent);
        var p = place.transform;
        // As in ElixirSlot, this is the place's own label field, not the object's name.
        place.name = Label("name", p);
        place.dangerTexture = Add<UITexture>("dangerTexture", p);
        place.dangerLabel = Label("dangerLabel", p);
        place.luckTexture = Add<UITexture>("luckTexture", p);
        place.luckLabel = Label("luckLabel", p);
        place.elixirLabel = Label("elixirLabel", p);
        place.evGrid = Add<UIGrid>("evGrid", p);
        Boxes(place.evGrid, "boxes", 6);
        var chart = Add<CircularChartManager>("cchart", p);
        chart.curve = Curve();
        chart.movetime = 0.5f;
        chart.rounds = new List<FollowRound>();
        // Each round nests inside the one before it: rounds0 under cchart, rounds1 under rounds0,
        // and so on down to rounds5. priorObj links each round to the previous round's texture and
        // is null for rounds0.
        for (int i = 0; i < 6; i++)
        {
            var round = Add<FollowRound>("rounds" + i, i == 0 ? chart.transform : chart.rounds[i - 1].transform);
            round.currTexture = round.gameObject.AddComponent<UITexture>();
            round.priorObj = i == 0 ? null : chart.rounds[i - 1].currTexture;
            chart.rounds.Add(round);
        }
        place.cchart = chart;
        return place;
    }

    static RecipeUIObj Recipe(string path, Transform parent)
    {
        var recipe = Add<RecipeUIObj>(path, parent);
        recipe.name = Label("name", recipe.transform);
        recipe.grid = Add<UIGrid>("grid", recipe.transform);
        Boxes(recipe.grid, "boxes", 3);
        return recipe;
    }

    static LuesPanel BuildLues(Transform t)
    {
        var lues = Modal<LuesPanel>("luesPanel", t, 7);
        var l = lues.transform;
        lues.des = Label("des", l);
        lues.maxValueLabel = Label("maxValueLabel", l);
        var grid = Add<UIGrid>("grid", l);
        lues.objs = Boxes(grid, "objs", 5);
        // doubles[i] pairs doubleBtnsi with Click_Doublei, so index 2 calls Click_Double2. The
        // array and the button count must both stay at 5.
        var doubles = new Action[] { lues.Click_Double0, lues.Click_Double1, lues.Click_Double2, lues.Click_Double3, lues.Click_Double4 };
        lues.doubleBtns = Enumerable.Range(0, 5).Select(i => Button("doubleBtns" + i, doubles[i], l)).ToList();
        // rerollBtn keeps the UIButton component rather than the object, and rerollLabel sits
        // under the button.
        lues.rerollBtn = Button("rerollBtn", lues.Click_Reroll, l).GetComponent<UIButton>();
        lues.rerollLabel = Label("rerollLabel", lues.rerollBtn.transform);
        Button("comfirmBtn", lues.Click_Comfirm, l);
        lues.moveTime = 0.5f;
        lues.movecurve = Curve();
        return lues;
    }

    /// <summary>The object at path; "name#k" is the k-th active child of that name.</summary>
    public static GameObject Find(string path)
    {
        IEnumerable<Transform> level = roots.Select(r => r.transform);
        Transform found = null;
        foreach (var segment in path.Split('/'))
        {
            // "name#k" takes the k-th active object with that name at this level, counting active
            // ones only. A bare name takes the first active one, or failing that the first of that
            // name even if inactive; a "#k" past the active count gives null. A suffix that does
            // not parse as a number counts as 0.
            var parts = segment.Split('#');
            var named = level.Where(c => c.name == parts[0]).ToList();
            var active = named.Where(c => c.gameObject.activeSelf).ToList();
            int k = parts.Length > 1 && int.TryParse(parts[1], out var n) ? n : 0;
            found = k < active.Count ? active[k] : parts.Length == 1 ? named.FirstOrDefault() : null;
            if (found == null) return null;
            // The search goes on only among the children of the chosen object. For example, at
            // load "BoxMapManager/backBtn" falls back to the inactive BoxMapManager and then looks
            // in its children.
            level = Children(found);
        }
        return found.gameObject;
    }

    /// <summary>The path Find takes back: "#k" marks which of several active siblings of one name.</summary>
    public static string PathOf(GameObject go)
    {
        var segments = new List<string>();
        for (var t = go.transform; t != null; t = t.parent)
        {
            // The count and the index cover only active siblings of the same name, as Find counts
            // them. A lone name gets no suffix, while two active siblings named row give row#0 and
            // row#1.
            var siblings = (t.parent == null ? roots.Select(r => r.transform) : Children(t.parent))
                .Where(s => s.name == t.name && s.gameObject.activeSelf).ToList();
            segments.Insert(0, siblings.Count > 1 ? t.name + "#" + siblings.IndexOf(t) : t.name);
        }
        return string.Join("/", segments);
    }
}
