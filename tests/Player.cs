using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What a player does in the kitchen: turns to aim a crosshair, touches its buttons, walks.
/// </summary>
public static class Player
{
    public static Kitchen Kitchen(int level = 2)
    {
        Global.Level = level;
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(1);
        Kitchen k = global::Kitchen.Build();
        Engine.Step();
        return k;
    }

    /// <summary>Turns the player and tilts the camera so that the crosshair's ray meets the point.</summary>
    public static void Aim(Kitchen k, CrossHair cross, Vector3 point)
    {
        for (int i = 0; i < 2; i++) {
            Vector3 to = (point - k.Camera.transform.position).normalized;
            Vector3 view = k.Camera.ScreenPointToRay(cross.screenRaycastPosition).direction;
            view = Quaternion.Inverse(k.Camera.transform.rotation) * view;
            double pitch = Math.Asin(Math.Clamp(-to.y / view.z, -1, 1));
            double yaw = Math.Atan2(to.x, to.z) - Math.Atan2(view.x, view.z * Math.Cos(pitch));
            k.Player.transform.rotation = Quaternion.Euler(0, (float)(yaw * 180 / Math.PI), 0);
            k.Camera.transform.rotation = Quaternion.Euler(0, (float)(yaw * 180 / Math.PI), 0) * Quaternion.Euler((float)(pitch * 180 / Math.PI), 0, 0);
        }
        Engine.Step();
    }

    public static CrossHair Cross(Kitchen k, bool left) => left ? k.LeftCross : k.RightCross;

    public static bool Occupied(Kitchen k, bool left) => left ? k.Chef.leftHandOccupied : k.Chef.rightHandOccupied;

    /// <summary>Aims with that hand's crosshair and touches its pick button.</summary>
    public static void Touch(Kitchen k, bool left, Transform target, Vector3 offset = default)
    {
        Aim(k, Cross(k, left), target.position + offset);
        if (left) k.LeftCross.LeftPickBtnCall(); else k.RightCross.PickBtnCall();
    }

    public static void Pick(Kitchen k, bool left, Transform item, Vector3 offset = default)
    {
        Touch(k, left, item, offset);
        Assert.True(Engine.RunUntil(() => Occupied(k, left), 6), "picked " + item.name);
        Engine.RunUntil(() => (left ? k.Chef.leftHandPWeight : k.Chef.rightHandPWeight) <= 0.01f, 6);
        Engine.Step();
    }

    public static void Drop(Kitchen k, bool left, Transform spot, Vector3 offset = default)
    {
        Touch(k, left, spot, offset);
        Assert.True(Engine.RunUntil(() => !Occupied(k, left), 6), "dropped on " + spot.name);
    }

    /// <summary>Chops the apple with the knife until it is a bunch; the right hand keeps the knife.</summary>
    public static void Chop(Kitchen k)
    {
        Pick(k, true, k.Apple.transform);
        Pick(k, false, k.Knife.transform);
        k.Choping.StartChopingCall();
        Engine.Run(3);
        while (k.Choping.chopping) {
            k.Choping.Slice();
            Engine.Run(1);
        }
        Engine.Run(4);
    }

    public static void Walk(Kitchen k, Vector3 position)
    {
        k.Player.Walk(position);
        Engine.Step();
    }

    /// <summary>Walks up to the table that ordered and puts down what the hand holds on it.</summary>
    public static Transform Serve(Kitchen k, bool left)
    {
        Transform table = k.Manager.OrderPlace.transform.GetChild(1);
        Walk(k, new Vector3(table.position.x, 0, table.position.z - 0.9f));
        Drop(k, left, table);
        return table;
    }
}

public static class Scene
{
    /// <summary>Runs the kitchen until the menu has handed over to the level's manager.</summary>
    public static void Level(Kitchen k)
    {
        Assert.True(Engine.RunUntil(() => k.Manager.LevelManagers[k.Manager.LevelNum - 1].activeSelf, 20));
        Engine.Step();
    }

    public static string Warning => WarningText.warning.warningTxt.gameObject.activeSelf ? WarningText.warning.warningTxt.text : null;

    public static int Count(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

    /// <summary>Puts something down at a place without the hands, as a scene's item lying there.</summary>
    public static void Put(Component item, Vector3 position)
    {
        item.transform.position = position;
        Engine.Step();
    }
}
