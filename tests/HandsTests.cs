using UnityEngine;
using Xunit;

public class HandsTests
{
    [Fact]
    public void RightAndLeftHandsPickUpAndDrop()
    {
        Kitchen k = Player.Kitchen();
        Player.Touch(k, false, k.Knife.transform);
        Assert.True(k.RightCross.PickBtn.gameObject.activeSelf);
        Assert.True(Engine.RunUntil(() => k.Chef.rightHandOccupied, 6));
        Assert.Equal("Picked", k.Knife.tag);
        Assert.Equal(LayerMask.NameToLayer("Camera2"), k.Knife.gameObject.layer);
        Assert.Same(k.Chef.pickingHand, k.Knife.transform.parent);
        Assert.Same(k.Knife, k.Chef.curPicked);

        Player.Pick(k, true, k.Apple.transform);
        Assert.Same(k.Apple, k.Chef.leftCurPicked);
        Assert.Same(k.Chef.leftPickingHand, k.Apple.transform.parent);
        Assert.True(Vector3.Distance(k.Apple.transform.position, k.Chef.leftInhandObjects[0].position) < 0.02f);

        Player.Drop(k, false, k.TableSpot);
        Assert.Equal("Pickable", k.Knife.tag);
        Assert.Null(k.Knife.transform.parent);
        Assert.Equal(LayerMask.NameToLayer("Camera1"), k.Knife.gameObject.layer);
        Player.Drop(k, true, k.LeftTableSpot);
        Assert.Null(k.Chef.leftCurPicked);
        Assert.False(k.Chef.leftHandOccupied);
    }
}
