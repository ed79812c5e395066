/*
 * Plays whole levels and level-wide parts through the Player and Scene helpers: the pizza level
 * from dough to serving, the salad level, the sandwich recipe, the order menu, customer groups,
 * the chopping indicators and the action spots. Progress is read from the current dialogue line
 * and from the indicator manager's target list, with Engine calls advancing time between actions.
 * The oven door is opened and closed by aiming the left crosshair at it and pressing that
 * crosshair's fridge button.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// The dialogue's current line, which the level scripts change as each step completes.
    /// </summary>
    static string Line => Dialogue.DLG.curDlg;

    [Fact]
    public void ThePizzaLevelGoesFromDoughToTheServedPizza()
    {
        Kitchen k = Player.Kitchen();
        Scene.Level(k);
        Level2Manager level = k.Level2;
        // At the start of the default level 2, the level's start indicator is already among the
        // targets.
        Assert.Contains(level.levelStartIndicator, k.Indicators.targets);
        Player.Pick(k, false, k.Dough.transform);
        Player.Walk(k, k.SaucingSpot.transform.position);
        // Dropping the dough on the first recipe hint hides the dough itself and shows a single
        // Pizza Dough on the pan. The sauce bottle becomes the first target.
        Player.Drop(k, false, level.thisLvlDish.Recipee[0].Hint.transform);
        Engine.Step();
        Assert.Equal("Pick Up Orange Pizza Sauce Bottle & Put Pizza Sauce On Dough", Line);
        Assert.Same(k.SauceBottle.transform, k.Indicators.targets[0]);
        // The pan shows the dough itself, so it goes where the pan goes.
        Assert.False(k.Dough.gameObject.activeSelf);
        Assert.Equal(1, Scene.Count("Pizza Dough"));

        // True when a transform lies within 0.15 of the pizza in both x and z; height is ignored.
        bool Over(Transform t) =>
            Math.Abs(t.position.x - k.Pizza.transform.position.x) < 0.15f && Math.Abs(t.position.z - k.Pizza.transform.position.z) < 0.15f;
        // Takes the item to the spot and works there, over the pizza, until the level says the next line.
        void Work(PlaceNHold spot, bool left, Pickable item, string next)
        {
            // Walking off first means the pick happens away from the spot. Stepping back in and
            // triggering starts the action, and the next dialogue line shows that the step
            // finished.
            Player.Walk(k, Vector3.zero);
            Player.Pick(k, left, item.transform);
            Player.Walk(k, spot.transform.position);
            spot.TriggerStartAction();
            Assert.True(Engine.RunUntil(() => Line == next, 10), next);
            Assert.True(Over(item.transform), item.name + " over the pizza");
            spot.TriggerEndAction();
        }
        // Sauce and then ketchup finish the saucing stage, after which its end button is enabled
        // and leaving the spot moves on to spreading.
        Work(k.SaucingSpot, false, k.SauceBottle, "Pick Up Red Ketch Up Bottle & Add Ketch Up In Pizza");
        Work(k.SaucingSpot, true, k.KetchUpBottle, "Pizza Saucing Done. Leave Saucing Position");
        Assert.True(level.SaucingBtnEndAction.enabled);
        Player.Walk(k, Vector3.zero);
        Engine.Step();
        Assert.Equal("Take Position & Spread Ingredients On Pizza", Line);
        Assert.True(k.SpreadingSpot.gameObject.activeSelf);
        // Both hands are emptied at the table so that the spreading items can be taken.
        Player.Drop(k, false, k.TableSpot);
        Player.Drop(k, true, k.LeftTableSpot);

        Work(k.SpreadingSpot, false, k.Chicken, "Pick Up Onion & Add In Pizza");
        Work(k.SpreadingSpot, true, k.Onion, "All Ingredients Are Added. Now Pick Up Pizza Pan & Put It For Baking.");
        // Every dropped piece, of any ingredient, must have landed over the pizza.
        Assert.All(UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name.EndsWith("Piece(Clone)")), p => Assert.True(Over(p)));
        Player.Walk(k, Vector3.zero);
        Player.Drop(k, false, k.TableSpot, new Vector3(0.1f, 0, 0));
        Player.Walk(k, k.SaucingSpot.transform.position);
        Player.Pick(k, false, k.Pizza.transform);
        Player.Walk(k, Vector3.zero);

        // Aiming just above the door and pressing the fridge button opens the oven, after which
        // the indicator switches to the baking place.
        Player.Aim(k, k.LeftCross, k.OvenDoor.transform.position + new Vector3(0, 0.1f, 0));
        k.LeftCross.FridgeBtnCall();
        Assert.True(Engine.RunUntil(() => k.Indicators.targets[0] == level.pizaBakingPlace, 3));
        Engine.Run(2);
        // Dropping the pizza there sets pizaPlaceToBake and registers the pizza's BakeObject with
        // the oven.
        Player.Drop(k, false, level.pizaBakingPlace);
        Assert.True(level.pizaPlaceToBake);
        Assert.Contains(k.Pizza.GetComponent<BakeObject>(), k.Oven.BakingObject);
        // Pressing on the door's closing tag object shuts the oven, which clears the indicators.
        // Within 16 s the baked pizza replaces the raw one, and the order place appears a second
        // later.
        Player.Aim(k, k.LeftCross, k.OvenDoor.Info.ClosingTagObject.transform.position);
        k.LeftCross.FridgeBtnCall();
        Assert.True(Engine.RunUntil(() => k.Indicators.targets.Count == 0, 3));
        Assert.True(Engine.RunUntil(() => Line == "Pizza Is Baked. Serve The Pizza To Customers.", 16));
        Assert.True(k.BakedPizza.activeSelf);
        Assert.False(k.Pizza.activeSelf);
        Engine.Run(1.1f);
        Assert.True(k.Manager.OrderPlace.activeSelf);

        // Served: out of the opened oven to the table that ordered.
        Player.Aim(k, k.LeftCross, k.OvenDoor.transform.position + new Vector3(0, 0.1f, 0));
        k.LeftCross.FridgeBtnCall();
        Engine.Run(3);
        Player.Pick(k, false, k.BakedPizza.transform);
        // Serve walks up to child 1 of the ordering place and drops the held item on it.
        Transform table = Player.Serve(k, false);
        Assert.True(Vector3.Distance(k.BakedPizza.transform.position, table.position) < 0.35f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheSaladLevelMakesEachPreparedDishPickableAndServed()
    {
        Kitchen k = Player.Kitchen(1);
        Scene.Level(k);
        // Level 1 opens with the salad plate stands among the indicator targets.
        Assert.Contains(k.Salad.SaladPlateStands, k.Indicators.targets);
        DishesInfo first = k.Salad.thisLevelDishes[0], second = k.Salad.thisLevelDishes[1];
        // Chop takes the apple in the left hand and the knife in the right, then slices until
        // chopping stops.
        Player.Chop(k);
        Transform bunch = k.Apple.GetComponent<FruitInfo>().ChoppedPieces.transform;
        Player.Pick(k, true, bunch);
        // Dropping the bunch into the first dish hides the bunch and shows one Salad Apple. It
        // also turns the dish into a Pickable item on layer 0, and picking the dish up reveals the
        // second dish's hint.
        Player.Drop(k, true, first.Dish.Recipee[0].Hint.transform);
        Engine.Step();
        // The bowl shows the chopped fruit itself, so it goes where the bowl goes.
        Assert.False(bunch.gameObject.activeSelf);
        Assert.Equal(1, Scene.Count("Salad Apple"));
        Assert.NotNull(first.Dish.GetComponent<Pickable>());
        Assert.Equal("Pickable", first.Dish.tag);
        Assert.Equal(0, first.Dish.gameObject.layer);
        Assert.False(second.dishHint.activeSelf);
        Player.Pick(k, true, first.Dish.transform);
        Assert.True(second.dishHint.activeSelf);

        Player.Drop(k, false, k.TableSpot);
        Player.Pick(k, false, k.Tomato.transform);
        // Filling the second dish with the tomato makes both dishes the first two indicator
        // targets and enables the customers' order placing.
        Player.Drop(k, false, second.Dish.Recipee[0].Hint.transform);
        Engine.Step();
        Assert.Same(first.Dish.transform, k.Indicators.targets[0]);
        Assert.Same(second.Dish.transform, k.Indicators.targets[1]);
        Assert.True(k.Manager.customersOrderPlacing.enabled);
        Engine.Run(1.1f);
        Transform table = Player.Serve(k, true);
        Assert.True(Vector3.Distance(first.Dish.transform.position, table.position) < 0.35f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheSandwichRecipeRunsFromThePlateToBothSandwiches()
    {
        // Without hands, bread and then tomato are put on the plate, which completes it, disables
        // its collider and shows both sandwich hints.
        Kitchen k = Player.Kitchen();
        RecipeInfo recipe = k.Manager.recipe;
        Scene.Put(k.Bread, k.Plate.transform.position);
        Scene.Put(k.Tomato, k.Plate.transform.position + new Vector3(0, 0.08f, 0));
        Engine.Step();
        Assert.False(k.Plate.GetComponent<Collider>().enabled);
        Assert.True(recipe.sandwich1Hint.activeSelf && recipe.sandwich2Hint.activeSelf);
        // The sandwiches fill separately: tomato on the second one alone does not complete the
        // dish, but bread on the first then does.
        Scene.Put(k.Tomato, k.Sandwich2.transform.position);
        Engine.Step();
        Assert.False(recipe.dishCompleted);
        Scene.Put(k.Bread, k.Sandwich1.transform.position);
        Engine.Step();
        Assert.True(recipe.dishCompleted);
    }

    [Fact]
    public void TheOrderMenuTicksTheOrderThenTheLevelComes()
    {
        Kitchen k = Player.Kitchen();
        // The second level order's two items get the check sprite one after the other, the first
        // within 4 s and the second within 8 more. By then the scrollbar sits halfway and two
        // one-shot sounds have played.
        MenuInfo[] items = k.Manager.LevelOrders[1].orderItems;
        Assert.True(Engine.RunUntil(() => items[0].check.sprite == k.Menu.check, 4));
        Assert.Null(items[1].check.sprite);
        Assert.True(Engine.RunUntil(() => items[1].check.sprite == k.Menu.check, 8));
        Assert.Equal(0.5f, k.Menu.scrolbar.value, 1);
        Assert.Equal(2, k.Menu.globalSource.OneShots.Count);
        // Once the dialogue line is shown, the menu is gone, and the level-2 manager becomes
        // active about a second later.
        Assert.True(Engine.RunUntil(() => Line == "Go To Kitchen & Get The Order Done", 2));
        Assert.False(k.Menu.gameObject.activeSelf);
        Assert.False(k.Level2.gameObject.activeSelf);
        Engine.Run(1.1f);
        Assert.True(k.Level2.gameObject.activeSelf);
    }

    [Fact]
    public void CustomersSitDownAndOneGroupOrders()
    {
        Kitchen k = Player.Kitchen();
        // Each table starts with exactly one spawned group, and a group's first customer is active
        // exactly when the group is spawned.
        foreach (CustomerOnOff table in k.Customers) {
            Assert.Single(table.groups, g => g.spawned);
            Assert.All(table.groups, g => Assert.Equal(g.spawned, g.Customers[0].activeSelf));
        }
        // Seeding Random fixes which table orders. The order place is set only after a delay,
        // somewhere between 0.9 and 1.1 s.
        UnityEngine.Random.InitState(3);
        k.Manager.OrderPlacing();
        Engine.Run(0.9f);
        Assert.Null(k.Manager.OrderPlace);
        Engine.Run(0.2f);
        // Any table may order; with this seed it is the first.
        Group ordering = k.Customers[0].groups.Single(g => g.orderPlace.activeSelf);
        Assert.True(ordering.spawned);
        Assert.Same(ordering.orderPlace, k.Manager.OrderPlace);
        // Child 0 of the ordering group's order place becomes an indicator target.
        Assert.Contains(ordering.orderPlace.transform.GetChild(0), k.Indicators.targets);
    }

    [Fact]
    public void ChoppingIndicatorsPointAtEachNextStep()
    {
        Kitchen k = Player.Kitchen(1);
        Scene.Level(k);
        // Picking up the board adds its adjusting point as the last indicator target. Each later
        // step moves that last target on: to the chopped bunch, then the current dish, then, once
        // the dish is picked, the order placement.
        Player.Pick(k, true, k.ChoppingBoard.transform, new Vector3(0.15f, 0, 0));
        Assert.Same(k.ChopTrack.choppingBoardAdjustingPoint, k.Indicators.targets.Last());
        Player.Drop(k, true, k.ChopTrack.choppingBoardAdjustingPoint);
        Player.Chop(k);
        Transform bunch = k.Apple.GetComponent<FruitInfo>().ChoppedPieces.transform;
        Assert.Same(bunch, k.Indicators.targets.Last());
        Player.Pick(k, true, bunch);
        Assert.Same(k.ChopTrack.curDish.transform, k.Indicators.targets.Last());
        Player.Drop(k, true, k.ChopTrack.curDish.Recipee[0].Hint.transform);
        Engine.Run(1.1f);
        Player.Pick(k, true, k.ChopTrack.curDish.transform);
        Assert.Same(k.ChopTrack.OrderPlacement, k.Indicators.targets.Last());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ActionSpotsWorkOnlyWithThePlayerInside()
    {
        Kitchen k = Player.Kitchen();
        PlaceNHold spot = k.SaucingSpot;
        GameObject start = spot.AlternateBtns[0], end = spot.AlternateBtns[1];
        // Outside the spot, the start trigger does nothing and leaves the player free to move.
        spot.TriggerStartAction();
        Assert.False(start.activeSelf || end.activeSelf || k.Player.cantMove);

        // Stepping within 0.3 of the spot marks the player as inside and shows the start button.
        // Starting swaps it for the end button and pins the player to the spot's centre, so
        // walking has no effect until the end action frees them.
        Player.Walk(k, spot.transform.position + new Vector3(0.3f, 0, 0));
        Assert.True(spot.plyrIn && start.activeSelf);
        Assert.False(spot.particles.activeSelf);
        spot.TriggerStartAction();
        Assert.True(end.activeSelf && !start.activeSelf);
        Assert.Equal(spot.transform.position, k.Player.transform.position);
        Player.Walk(k, Vector3.zero);
        Assert.Equal(spot.transform.position, k.Player.transform.position);
        spot.TriggerEndAction();
        Assert.True(start.activeSelf && !end.activeSelf && !k.Player.cantMove);

        // Leaving hides the start button and brings back the spot's particles. Once the task is
        // marked completed, a single visit and leave disables the spot's collider.
        Player.Walk(k, Vector3.zero);
        Assert.False(spot.plyrIn || start.activeSelf);
        Assert.True(spot.particles.activeSelf);
        spot.SetTaskCompleted(true);
        Player.Walk(k, spot.transform.position);
        Player.Walk(k, Vector3.zero);
        Assert.False(spot.GetComponent<Collider>().enabled);
    }
}
