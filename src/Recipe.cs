/*
 * Loads recipes, each turning listed materials and quantities into one food over a given time,
 * once on first use. Lookups take a recipe id and return either the whole row or just its food id.
 */
using System.Collections.Generic;
using System.Linq;

public class RecipeData : ISData {

    public string Id { get; protected set; }
    public string Description { get; protected set; }
    public string FoodId { get; protected set; }
    public List<string> MatId { get; protected set; }
    public List<int> MatQuantity { get; protected set; }
    public int Time { get; protected set; }

    public void LoadFromDict(Dictionary<string, object> dict) {
        Id = dict["id"].ToString();
        FoodId = dict["food_id"].ToString();
        MatId = dict["material_id"].ToListString();
        MatQuantity = dict["material_quantity"].ToListInt();
        Time = dict["time"].ToInt();
    }
}

public class Recipe {

    public static string FILE_NAME = "Master/recipe.json";

    static Recipe ()
	{
       	if (Data == null) {
			Data = new SSListData<RecipeData>(FILE_NAME);
		}
    }

	public static SSListData<RecipeData> Data { get; protected set; }

    public static RecipeData GetById(string id) {
        return Data.FirstOrDefault(x => x.Id == id);
    }
    
    public static string GetFoodById(string id) {
        // Takes a recipe id, not a food id, and reads FoodId from the match directly, so the id
        // must exist in the data.
        return Data.FirstOrDefault(x => x.Id == id).FoodId;
    }
}
