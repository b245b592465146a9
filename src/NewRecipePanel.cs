/*
 * Shows a newly found recipe in the elixir view or the equipment view. Use dispatches RecipeAlter
 * with the recipe, then closes the panel and runs the callback. Quit closes and runs the callback,
 * and Retain only closes. ClosePanel clears the stored recipe.
 */
using Excel2Json;
using UnityEngine;
using Utility;

public class NewRecipePanel:MonoBehaviour
{
    public GameObject elixirObj;
    public GameObject equipmentObj;
    public RecipeUIObj elixirRUiObj;
    public RecipeUIObj equipmentRUiObj;
    private Recipe recipe;
    System.Action callback;

    public void OpenPanel(Recipe recipe,System.Action callback)
    {
        gameObject.SetActive(true);
        this.recipe = recipe;
        this.callback = callback;

        // Every type other than Elixir goes to the equipment view, and only the matching
        // RecipeUIObj is filled.
        if (recipe.type == RecipeType.Elixir)
        {
            elixirObj.SetActive(true);
            equipmentObj.SetActive(false);
            this.elixirRUiObj.Init(recipe);
        }
        else
        {
            elixirObj.SetActive(false);
            equipmentObj.SetActive(true);
            this.equipmentRUiObj.Init(recipe);
        }
    }

    /// <summary>
    /// The event is sent before ClosePanel clears recipe.
    /// </summary>
    public void Use_Click()
    {
        Singleton<EventManager>.Instance.DispatchEvent(EventID.RecipeAlter, recipe);
        ClosePanel();
        callback();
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
        gameObject.SetActive(false);
        this.recipe = null;
    }
}
