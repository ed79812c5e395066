/*
 * Checks the chef's two hands in a kitchen scene through xUnit facts, each on a fresh scene from
 * Player.Kitchen. A fact acts through the Player helpers and the crosshair button calls, lets time
 * pass with Engine.Run or Engine.RunUntil, and asserts on the hand state and on the tags, layers,
 * parents and rotations of what the hands touch. Each RunUntil result is asserted true, so a
 * condition not met within its limit fails the fact. Every fact ends by asserting that
 * Engine.Errors is empty, so an error logged during any step fails it too.
 */
using UnityEngine;
using Xunit;

public class HandsTests
{
    [Fact]
    public void CrosshairShowsTheButtonForWhatTheHandCanReach()
    {
        Kitchen k = Player.Kitchen();
        CrossHair cross = k.RightCross;
        Player.Aim(k, cross, k.Knife.transform.position);
        // After each Aim the crosshair colour and the pick, burner and door buttons reflect what
        // lies at the aimed point.
        Assert.Equal(cross.PickableClr, cross.crossHair.color);
        Assert.True(cross.PickBtn.gameObject.activeSelf);
        Player.Aim(k, cross, k.Burner.transform.position);
        Assert.True(cross.BrnrBtn.activeSelf);
        // Every fact aims 0.1 above the oven door's position, and the door button (FridgeBtn)
        // shows for the oven door as well.
        Player.Aim(k, cross, k.OvenDoor.transform.position + new Vector3(0, 0.1f, 0));
        Assert.True(cross.FridgeBtn.activeSelf);
        // Nothing the crosshair reacts to lies at (0, 3, 1), so the colour resets and all three
        // buttons hide.
        Player.Aim(k, cross, new Vector3(0, 3, 1));
        Assert.Equal(cross.NormalClr, cross.crossHair.color);
        Assert.False(cross.PickBtn.gameObject.activeSelf || cross.BrnrBtn.activeSelf || cross.FridgeBtn.activeSelf);

        // Out of reach from a step back; looking steeply down stretches the reach.
        Player.Walk(k, new Vector3(0, 0, -1f));
        Player.Aim(k, cross, k.Knife.transform.position);
        Assert.False(cross.PickBtn.gameObject.activeSelf);
        // Assert.Equal compares these reach values exactly, so any change to either value fails
        // here.
        Assert.Equal(1.5f, k.Chef.rightHandRange);
        Player.Aim(k, cross, new Vector3(0, 0.5f, 0));
        Assert.Equal(2f, k.Chef.rightHandRange);
        Player.Walk(k, Vector3.zero);

        // A pick aimed at what is not pickable, with an empty hand, changes nothing.
        Player.Touch(k, false, k.TableSpot);
        // Run(1) gives the touch time to act before the check that the right hand is still empty.
        Engine.Run(1);
        Assert.False(k.Chef.rightHandOccupied);
        Assert.Null(k.Chef.curPicked);

        // A full hand looks only for drop spots.
        Player.Pick(k, false, k.Knife.transform);
        Player.Aim(k, cross, k.Tomato.transform.position);
        Assert.False(cross.PickBtn.gameObject.activeSelf);
        Player.Aim(k, cross, k.TableSpot.position);
        Assert.Equal(cross.DropableClr, cross.crossHair.color);
        Assert.True(cross.PickBtn.gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RightAndLeftHandsPickUpAndDrop()
    {
        Kitchen k = Player.Kitchen();
        Player.Touch(k, false, k.Knife.transform);
        Assert.True(Engine.RunUntil(() => k.Chef.rightHandOccupied, 6));
        Assert.Equal("Picked", k.Knife.tag);
        Assert.Equal(LayerMask.NameToLayer("Camera2"), k.Knife.gameObject.layer);
        Assert.Same(k.Chef.pickingHand, k.Knife.transform.parent);
        Assert.Same(k.Knife, k.Chef.curPicked);

        // No Run comes between Pick or Drop and the asserts after them, so these helpers must
        // leave the hand state settled when they return, unlike Touch, which the facts follow with
        // RunUntil.
        Player.Pick(k, true, k.Tomato.transform);
        Assert.Same(k.Tomato, k.Chef.leftCurPicked);
        Assert.Same(k.Chef.leftPickingHand, k.Tomato.transform.parent);
        // The tomato must end within 0.02 of the first of leftInhandObjects.
        Assert.True(Vector3.Distance(k.Tomato.transform.position, k.Chef.leftInhandObjects[0].position) < 0.02f);
        Assert.Same(k.LeftCross.DropSpr, k.LeftCross.PickBtnImg.sprite);

        Player.Drop(k, false, k.TableSpot);
        Assert.Equal("Pickable", k.Knife.tag);
        Assert.Null(k.Knife.transform.parent);
        Assert.Equal(LayerMask.NameToLayer("Camera1"), k.Knife.gameObject.layer);
        // The dropped knife only has to land within 0.3 of the table spot, a looser bound than the
        // 0.02 for the held tomato.
        Assert.True(Vector3.Distance(k.Knife.transform.position, k.TableSpot.position) < 0.3f);
        Player.Drop(k, true, k.LeftTableSpot);
        Assert.Null(k.Chef.leftCurPicked);
        Assert.False(k.Chef.leftHandOccupied);

        // Put down at once after the pick, while it still turns into the hand, the bread lies still.
        Player.Touch(k, false, k.Bread.transform);
        Assert.True(Engine.RunUntil(() => k.Chef.rightHandOccupied, 6));
        Player.Touch(k, false, k.TableSpot);
        Assert.True(Engine.RunUntil(() => k.Bread.CompareTag("Pickable"), 6));
        // The rotation is taken the moment the tag turns back to Pickable; a change of 0.01
        // degrees or more over the next Run(2) means the turn into the hand went on after the
        // drop.
        Quaternion lies = k.Bread.transform.rotation;
        Engine.Run(2);
        Assert.True(Quaternion.Angle(lies, k.Bread.transform.rotation) < 0.01f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EitherHandTurnsABurnerOnAndOff()
    {
        Kitchen k = Player.Kitchen();
        // Vector3 == is true when the squared distance is under 1e-10, so the checks below pass
        // only once the chef is back within about 1e-5 of this stand.
        Vector3 stand = k.Chef.transform.localPosition;
        Player.Aim(k, k.RightCross, k.Burner.transform.position);
        Assert.True(k.RightCross.BrnrBtn.activeSelf);
        k.RightCross.BrnrBtnCall();
        Assert.True(Engine.RunUntil(() => k.Chef.rightHandRWeight > 0.85f, 4));
        Assert.True(Engine.RunUntil(() => k.Burner.Fire.activeSelf, 6));
        // Quaternion.Angle gives degrees: the knob must sit within 0.2 of Euler(90, -180, 0) when
        // on, and the off check below uses Euler(0, -180, 0).
        Assert.True(Quaternion.Angle(k.Burner.transform.localRotation, Quaternion.Euler(90, -180, 0)) < 0.2f);
        Assert.True(Engine.RunUntil(() => k.Chef.transform.localPosition == stand, 4), "the lean ends");

        // A pick right after, while the hand still comes back from the knob, reaches its item.
        Assert.True(k.Chef.rightHandPWeight > 0.1f);
        Player.Pick(k, false, k.Knife.transform);

        // The left hand reaches and leans by its own range, even with the right hand full.
        Player.Aim(k, k.LeftCross, k.Burner.transform.position);
        k.LeftCross.BrnrBtnCall();
        Assert.True(Engine.RunUntil(() => Vector3.Distance(k.Chef.transform.localPosition, stand) > 0.3f, 3), "leans");
        Assert.True(Engine.RunUntil(() => k.Chef.leftHandRWeight > 0.85f, 4));
        Assert.True(Engine.RunUntil(() => k.Burner.goingToTurn == false && !k.Burner.Fire.activeSelf, 6));
        Assert.True(Quaternion.Angle(k.Burner.transform.localRotation, Quaternion.Euler(0, -180, 0)) < 0.2f);

        // The hand comes back from the knob, so the next pick reaches its item.
        Assert.True(Engine.RunUntil(() => k.Chef.leftStickTarget == null && k.Chef.transform.localPosition == stand, 8));
        Player.Touch(k, true, k.Tomato.transform);
        Assert.True(Engine.RunUntil(() => Vector3.Distance(k.Chef.transform.localPosition, stand) > 0.3f, 3), "leans");
        Assert.True(Engine.RunUntil(() => k.Chef.leftHandOccupied, 6));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EitherHandOpensAndClosesTheOvenDoor()
    {
        Kitchen k = Player.Kitchen();
        OpenningObjectInfo door = k.OvenDoor.Info;
        Player.Aim(k, k.RightCross, k.OvenDoor.transform.position + new Vector3(0, 0.1f, 0));
        k.RightCross.FridgeBtnCall();
        Assert.True(Engine.RunUntil(() => door.FridgeOpened, 2));
        Assert.True(k.Oven.OvenOpened);
        Assert.Equal("Fridge", door.ClosingTagObject.tag);
        Engine.Run(2);
        // Opening leaves the door's tween at Euler(-90, 0, 0) and closing brings it back to
        // identity, each checked within one degree after Run(2).
        Assert.True(Quaternion.Angle(door.FridgeDoorTween.transform.localRotation, Quaternion.Euler(-90, 0, 0)) < 1);
        Assert.Null(k.Chef.rightStickTarget);

        // Once open, the door's ClosingTagObject carries the Fridge tag, and aiming the left
        // crosshair at it shows the door button, so the other hand can close the door.
        Player.Aim(k, k.LeftCross, door.ClosingTagObject.transform.position);
        Assert.True(k.LeftCross.FridgeBtn.activeSelf);
        k.LeftCross.FridgeBtnCall();
        Assert.True(Engine.RunUntil(() => !door.FridgeOpened, 2));
        Assert.False(k.Oven.OvenOpened);
        Assert.Equal("Untagged", door.ClosingTagObject.tag);
        Engine.Run(2);
        Assert.True(Quaternion.Angle(door.FridgeDoorTween.transform.localRotation, Quaternion.identity) < 1);

        // A cupboard door across the counter, opened by the left hand while the right opens the oven.
        OpenningObject cupboard = Object.Instantiate(k.OvenDoor, new Vector3(0.74f, 1, 0.13f), Quaternion.Euler(0, 80, 0));
        cupboard.OnOpen = cupboard.OnClose = null;
        // The oven door was closed above, so this call opens it again while the left hand opens
        // the copy.
        Player.Aim(k, k.RightCross, k.OvenDoor.transform.position + new Vector3(0, 0.1f, 0));
        k.RightCross.FridgeBtnCall();
        Player.Aim(k, k.LeftCross, cupboard.transform.position + new Vector3(0, 0.1f, 0));
        k.LeftCross.FridgeBtnCall();
        Engine.Run(2);
        Assert.True(door.FridgeOpened && cupboard.Info.FridgeOpened);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void APickWithTheHandThatJustWorkedADoorHoldsTheItem()
    {
        Kitchen k = Player.Kitchen();
        OpenningObjectInfo door = k.OvenDoor.Info;
        Player.Aim(k, k.RightCross, k.OvenDoor.transform.position + new Vector3(0, 0.1f, 0));
        k.RightCross.FridgeBtnCall();
        // At once, while the hand still reaches for the door.
        Player.Pick(k, false, k.Knife.transform);
        // No Run comes between the button call and this check, so the door is already open by the
        // time Pick returns.
        Assert.True(door.FridgeOpened);

        Player.Aim(k, k.LeftCross, door.ClosingTagObject.transform.position);
        k.LeftCross.FridgeBtnCall();
        // A few seconds later, while the hand comes back from the door.
        Engine.Run(3);
        Assert.False(door.FridgeOpened);
        Player.Pick(k, true, k.Tomato.transform);
        Assert.Same(k.Tomato, k.Chef.leftCurPicked);
        Assert.Empty(Engine.Errors);
    }
}
