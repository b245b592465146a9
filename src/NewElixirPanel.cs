/*
 * Offers a newly found elixir. OpenPanel stores the elixir and callback and notifies the current
 * elixir panel. Quit closes the panel and runs the callback, Retain only closes it, and
 * SelectElixir places the elixir in a slot, closes, runs the callback and saves. ClosePanel clears
 * elixir and notifies the elixir panel that it has closed.
 */
using Excel2Json;
using Utility;

public class NewElixirPanel : SingletonMonoBehaviour<NewElixirPanel>
{
    public UIButton useBtn;

    public ElixirUIObj elixirUiObj;
    public Elixir elixir;
    private System.Action callback;

    public PlayerEntity player { get { return PlayerDateConfig.currData.playerEntity; } }

    public void OpenPanel(Elixir elixir,System.Action callback)
    {
        gameObject.SetActive(true);
        this.elixir = elixir;
        this.callback = callback;
        elixirUiObj.InitUIObj(elixir);
        SingletonMonoBehaviour<BoxMapManager>.Instance.currElixirPanel.NewElixirPanelOpen();
    }

    public void QuitBtn_Click()
    {
        ClosePanel();
        callback();
    }

    public void RetainBtn_Click()
    {
        ClosePanel();
    }

    void ClosePanel()
    {
        this.elixir = null;
        SingletonMonoBehaviour<BoxMapManager>.Instance.currElixirPanel.NewElixirPanelClose();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Slots fill from the front: a click on an empty slot takes the first free one, a click on a
    /// carried herb replaces it.
    /// </summary>
    public void SelectElixir(ElixirUIObj select)
    {
        var slots = SingletonMonoBehaviour<BoxMapManager>.Instance.currElixirPanel.elixirUiObjs;
        // Worked example: with two herbs carried, a click on an empty slot gives index 2, so the
        // elixir is appended and shown in slots[2].
        int index = select.elixir == null ? player.usedElixir.Count : slots.IndexOf(select);
        if (index < player.usedElixir.Count)
        {
            player.usedElixir[index] = elixir;
        }
        else
        {
            player.usedElixir.Add(elixir);
        }
        // Must run before ClosePanel, which sets elixir to null.
        slots[index].InitUIObj(elixir);
        ClosePanel();
        callback();
        PlayerDateConfig.currData.Save();
    }

   
}
