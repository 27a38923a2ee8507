/*
 * Loads the customer master list once and filters it by liked food, falling back to one random
 * customer when nobody likes the requested food.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class Customer {

    public static string FILE_NAME = "Master/customer.json";

    static Customer ()
	{
       	if (Data == null) {
			Data = new SSListData<CustomerData>(FILE_NAME);
		}
    }

	public static SSListData<CustomerData> Data { get; protected set; }

    public static List<CustomerData> GetDataByFoodId(string foodId) {
        List<CustomerData> data = Data.FindAll(x => x.LikeFood.Contains(foodId));
        if (data == null) {
            data = new List<CustomerData>();
        }
        if (data.Count == 0) {
            // Unity's integer Range excludes its upper bound, so the fallback id is one of "1"
            // through "10".
            var randId = UnityEngine.Random.Range(1, 11).ToString();
            data.Add(Data.FirstOrDefault(x => x.Id == randId));
        }
        return data;
    }

    public static List<CustomerData> GetDataNotFever() {
        return Data.FindAll(x => x.LikeFood.Count != 0);
    }
}
