/*
 * Drives the kitchen's work stations through player actions and checks what they produce: chopping
 * fruit into a bunch, pouring sauce from either hand, spreading topping pieces, filling a dish in
 * recipe order, and baking in the oven. Each test builds a fresh kitchen with Player.Kitchen and
 * advances time with Engine.Run, Step or RunUntil. It then reads state from the components and the
 * scene. The Player and Scene helpers set the order of steps: a pick or drop first aims the hand's
 * crosshair, then waits for the hand's occupied flag to flip. Every test ends by asserting that
 * Engine.Errors is empty, so an error logged anywhere fails it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class KitchenWorkTests
{
    [Fact]
    public void ChoppingAFruitMakesAPickableBunch()
    {
        // Builds the kitchen at level 1 and runs it until that level's manager is active, so
        // chopping starts from a live level.
        Kitchen k = Player.Kitchen(1);
        Scene.Level(k);
        // With both hands empty, starting to chop only warns. The left hand must hold the item
        // first and then the right hand the knife, and each missing piece has its own warning.
        k.Choping.StartChopingCall();
        Assert.Equal("Pick Up Something In Your Left Hand To Chop", Scene.Warning);
        Player.Pick(k, true, k.Apple.transform);
        k.Choping.StartChopingCall();
        Assert.Equal("Pick Up Knife In Your Right Hand To Chop", Scene.Warning);
        // A refused start leaves chopping false, so no slicing state is entered.
        Assert.False(k.Choping.chopping);

        Player.Pick(k, false, k.Knife.transform);
        k.Choping.StartChopingCall();
        // Three seconds let the hands reach the board. By then chopping is on, the slice button
        // shows, both crosshairs are hidden and the left hand is within 0.1 of the board's hand
        // point.
        Engine.Run(3);
        Assert.True(k.Choping.chopping);
        Assert.True(k.Choping.SliceBtn.activeSelf);
        Assert.False(k.RightCross.gameObject.activeSelf || k.LeftCross.gameObject.activeSelf);
        Assert.True(Vector3.Distance(k.Chef.leftPickingHand.position, k.Choping.leftHandPoint.position) < 0.1f);
        FruitInfo fruit = k.Apple.GetComponent<FruitInfo>();
        // The apple takes three slices. Each Slice call spawns one slice clone and shrinks the
        // apple's z scale by 0.25, so after slices 1, 2 and 3 the scale reads 0.75, 0.5 and 0.25.
        Assert.Equal(3, fruit.NumOfSlices);

        for (int slices = 1; slices <= 3; slices++) {
            k.Choping.Slice();
            Engine.Run(1.5f);
            Assert.Equal(slices, Scene.Count("Apple Slice(Clone)"));
            Assert.Equal(1f - 0.25f * slices, k.Apple.transform.localScale.z, 3);
        }
        // After the last slice, chopping ends by itself, the camera is released and the left hand
        // counts as empty.
        Assert.False(k.Choping.chopping);
        Assert.False(k.Player.cameraHeld, "the camera is let go");
        Assert.False(k.Chef.leftHandOccupied);
        // The knife goes down while the hands still come back from the board.
        Player.Drop(k, false, k.TableSpot);
        // The pieces are gathered under one object with four children, named Chopped Apple, and
        // the dialogue then asks for it to go on a plate.
        Assert.Equal(4, fruit.ChoppedPieces.transform.childCount);
        Assert.Equal("Chopped Apple", fruit.ChoppedPieces.name);
        Assert.Equal("Place Chopped Apple In Plate", Dialogue.DLG.curDlg);
        var bunch = fruit.ChoppedPieces.GetComponent<Ingredient>();
        Assert.Equal("Apple", bunch.name);
        // The bunch's Ingredient keeps the plain fruit name but stays disabled; it becomes enabled
        // only after the bunch is picked up and dropped again, as checked below.
        Assert.False(bunch.enabled);
        // Two seconds let the hands finish coming back before the left hand reaches for the bunch.
        Engine.Run(2);

        Player.Pick(k, true, bunch.transform);
        Player.Drop(k, true, k.LeftTableSpot);
        Assert.True(bunch.enabled);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SaucingPoursFromEitherHandUntilTheBottleIsEmpty()
    {
        // The first SuacingCall runs before the level is live and with nothing in hand, so it only
        // warns.
        Kitchen k = Player.Kitchen();
        k.Saucing.SuacingCall();
        Assert.Equal("Pick Up A Sauce Bottle First", Scene.Warning);
        Scene.Level(k);
        Sauce sauce = k.SauceBottle.GetComponent<Sauce>(), ketchUp = k.KetchUpBottle.GetComponent<Sauce>();

        Player.Pick(k, false, k.SauceBottle.transform);
        k.Saucing.SuacingCall();
        // A half-second press that is ended early pours nothing: after the hands settle, Pouring
        // is off and the bottle's Quantity still reads 2.
        Engine.Run(0.5f);
        k.Saucing.EndSaucing();
        Engine.Run(4);
        Assert.False(sauce.Pouring);
        Assert.Equal(2f, sauce.Quantity);

        k.Saucing.SuacingCall();
        // Pouring does not begin in the same frame as the call; it starts within five seconds,
        // once the bottle is in place, and turns on its stream particles.
        Engine.Step();
        Assert.False(sauce.Pouring);
        Assert.True(Engine.RunUntil(() => sauce.Pouring, 5));
        Assert.True(sauce.StreamParticles.activeSelf);
        Engine.Run(2.5f);
        Vector3 poured = k.Level2.pizaSauce.localScale;
        // While pouring, the pizza sauce layer scales up in both x and z.
        Assert.True(poured.z > 1f && poured.x > 1f, "grows and levels out: " + poured);
        k.Saucing.EndSaucing();
        // Restarting right after an end must bring Pouring back within five seconds.
        k.Saucing.SuacingCall();
        Assert.True(Engine.RunUntil(() => sauce.Pouring, 5), "pours again at once");
        k.Saucing.EndSaucing();
        float depth = k.Level2.pizaSauce.localScale.z;
        // Dropping the bottle mid-pour stops both pouring and the particles, and the sauce layer
        // does not grow any further.
        Player.Drop(k, false, k.TableSpot);
        Assert.False(sauce.Pouring || sauce.StreamParticles.activeSelf);
        Assert.True(k.Level2.pizaSauce.localScale.z <= depth);

        // The ketchup bottle in the left hand runs dry: pouring starts, stops on its own with the
        // Bottle Is Empty warning, and leaves the ketchup layer enlarged.
        Player.Pick(k, true, k.KetchUpBottle.transform);
        k.Saucing.SuacingCall();
        Assert.True(Engine.RunUntil(() => ketchUp.Pouring, 5));
        Assert.True(Engine.RunUntil(() => !ketchUp.Pouring, 5));
        Assert.Equal("Bottle Is Empty", Scene.Warning);
        Assert.True(k.Level2.ketchUp.localScale.z > 1f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SpreadingDropsToppingPiecesUntilEnded()
    {
        // Without a live level or an ingredient in hand, spreading only warns.
        Kitchen k = Player.Kitchen();
        k.Spreading.SpreadIngredients();
        Assert.Equal("Pick Up Any Ingredient First.", Scene.Warning);
        Scene.Level(k);
        Player.Pick(k, true, k.Onion.transform);
        k.Spreading.SpreadIngredients();
        // A 0.3 s session that is ended before the hand reaches the pizza drops no onion piece.
        Engine.Run(0.3f);
        k.Spreading.EndSpreading();
        Engine.Run(2);
        Assert.Equal(0, Scene.Count("Onion Piece(Clone)"));
        k.Spreading.SpreadIngredients();
        // The first piece appears once spreadedOnce turns true, with the left hand's IK target
        // animator running. About 1.1 s later, two more pieces have dropped.
        Assert.True(Engine.RunUntil(() => k.Level2.onion.spreadedOnce, 5));
        Assert.Equal(1, Scene.Count("Onion Piece(Clone)"));
        Assert.True(k.Spreading.LeftIkPos.GetComponent<Animator>().enabled);
        Engine.Run(1.1f);
        Assert.Equal(3, Scene.Count("Onion Piece(Clone)"));
        k.Spreading.EndSpreading();
        // Restarting right after an end drops a fourth piece within three seconds. Ending again
        // stops the drops, so the count stays at 4 and the left-hand stick target is cleared.
        k.Spreading.SpreadIngredients();
        Assert.True(Engine.RunUntil(() => Scene.Count("Onion Piece(Clone)") == 4, 3), "spreads again at once");
        k.Spreading.EndSpreading();
        Engine.Run(1.5f);
        Assert.Equal(4, Scene.Count("Onion Piece(Clone)"));
        Assert.Null(k.Chef.leftStickTarget);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ADishTakesItsIngredientsInRecipeOrder()
    {
        Kitchen k = Player.Kitchen();
        Dish plate = k.Plate;
        // The plate's recipe is bread first, then tomato, and each step's Hint object is where
        // that ingredient has to be dropped.
        GameObject breadHint = plate.Recipee[0].Hint, tomatoHint = plate.Recipee[1].Hint;
        // While the hand holds the wrong ingredient, the bread hint is not indicated. Dropping the
        // tomato on it adds nothing and leaves the hint showing.
        Player.Pick(k, false, k.Tomato.transform);
        Assert.DoesNotContain(breadHint.transform, k.Indicators.targets);
        Player.Drop(k, false, breadHint.transform);
        Engine.Run(0.5f);
        Assert.Equal(0, plate.curNumIng);
        Assert.True(breadHint.activeSelf);

        Player.Pick(k, false, k.Tomato.transform);
        // Bread in the left hand puts the bread hint among the indicator targets, even with the
        // tomato still in the right hand.
        Player.Pick(k, true, k.Bread.transform);
        Assert.Contains(breadHint.transform, k.Indicators.targets);
        Assert.Equal(0, plate.curNumIng);
        // Accepting the bread counts only on this plate. It also hides the hint, snaps the bread
        // to the hint's position, and reveals the next hint tagged Dropable along with its
        // dialogue line.
        Player.Drop(k, true, breadHint.transform);
        Assert.Equal(1, plate.curNumIng);
        Assert.Equal(0, k.Sandwich1.curNumIng);
        Assert.False(breadHint.activeSelf);
        Assert.True(Vector3.Distance(k.Bread.transform.position, breadHint.transform.position) < 0.01f);
        Assert.True(tomatoHint.activeSelf);
        Assert.Equal("Dropable", tomatoHint.tag);
        Assert.Equal("Put The Tomato On The Bread", Dialogue.DLG.curDlg);

        Assert.Contains(tomatoHint.transform, k.Indicators.targets);
        Assert.False(plate.recipePrepared);
        // The last ingredient sets recipePrepared, and addedIngs lists the names in the order they
        // went in.
        Player.Drop(k, false, tomatoHint.transform);
        Assert.True(plate.recipePrepared);
        Assert.Equal(new[] { "Bread", "Tomato" }, plate.addedIngs.Select(i => i.name));

        // A dish whose first step has no hint, so no hand watchers, still takes its ingredient.
        var bowl = new GameObject("Bowl");
        // The bowl's trigger collider is what receives the tomato that Scene.Put moves in without
        // hands.
        bowl.transform.position = new Vector3(3, 1, 3);
        bowl.AddComponent<BoxCollider>().isTrigger = true;
        Dish dish = bowl.AddComponent<Dish>();
        dish.chef = k.Chef;
        dish.indicatorOn = true;
        dish.Recipee = new[] { new RequiredIngredients { RecipeIng = "Tomato" } };
        Scene.Put(k.Tomato, bowl.transform.position);
        Assert.True(dish.recipePrepared);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheOvenBakesForTheShortestTimeUnlessOpened()
    {
        Kitchen k = Player.Kitchen();
        BakeObject Bakeable(Component item, float time, int oven)
        {
            // Adds a BakeObject with a baking time and an oven index, then sets the item inside
            // the oven.
            var bake = item.gameObject.AddComponent<BakeObject>();
            bake.bakingTime = time;
            bake.ovenInd = oven;
            Scene.Put(item, k.Oven.transform.position);
            return bake;
        }
        // Two items in oven 1 take 3 and 6 seconds, and the knife belongs to oven 2. Opening and
        // then closing the door starts a bake that ends at oven 1's shortest time, 3 s.
        BakeObject quick = Bakeable(k.Tomato, 3, 1), slow = Bakeable(k.Bread, 6, 1), other = Bakeable(k.Knife, 1, 2);
        k.OvenDoor.TweenPlayForward();
        k.OvenDoor.TweenPlayReverse();
        Engine.Run(2.9f);
        Assert.False(quick.Baked);
        Engine.Run(0.2f);
        // At 3.1 s only the 3 s item is baked. The oven shows particles and has played its
        // time-out sound as a one-shot.
        Assert.True(quick.Baked);
        Assert.False(slow.Baked || other.Baked);
        Assert.True(k.Oven.particles.activeSelf);
        Assert.Contains(k.Oven.timeOutSound, k.Oven.OvenAudioSource.OneShots);

        // Opened early, the bake stops with only the time baked taken off.
        Scene.Put(k.Tomato, Vector3.zero);
        // With the tomato moved out, the door is closed for one second and then opened. The 6 s
        // bake already had 3 s taken off by the first run, so 6 − 3 − 1 = 2 s remain.
        k.OvenDoor.TweenPlayReverse();
        Engine.Run(1);
        k.OvenDoor.TweenPlayForward();
        Engine.Run(0.5f);
        Assert.False(slow.Baked);
        Assert.Equal(2f, slow.bakingTime, 1);

        // Closed again, it bakes what is left, whatever timer the opened bake had.
        k.OvenDoor.TweenPlayReverse();
        // Closing again bakes the remaining 2 s: it is not done at 1.8 s but is done by 2.1 s.
        Engine.Run(1.8f);
        Assert.False(slow.Baked);
        Engine.Run(0.3f);
        Assert.True(slow.Baked);
        Assert.Empty(Engine.Errors);
    }
}
