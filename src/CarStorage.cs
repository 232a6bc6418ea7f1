using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Car and pickup models by type, read from <c>data/cars</c>.
/// </summary>
internal static class CarStorage
{
    private static List<CarModel> _cars;

    public static void Load()
    {
        _cars = JsonConvert.DeserializeObject<List<CarModel>>(Resources.Load<TextAsset>("data/cars").text);
    }

    public static CarModel GetRandom(CarType type)
    {
        var cars = _cars.FindAll(x => x.Type == type);
        return cars[Random.Range(0, cars.Count)];
    }
}
