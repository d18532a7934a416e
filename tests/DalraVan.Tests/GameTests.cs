/*
 * xUnit tests that drive FrmDodger.NextFrame by hand instead of through its timer, and check ring
 * expansion, bullet hit distance and player shape counting. Parallelization is off for the whole
 * assembly because tests touch process-wide state such as Application.OpenForms and
 * WebRequest.DefaultWebProxy.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DalraVan;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    [Fact]
    public void FrameKnocksOutTheShapeABulletReachesAndNoOther()
    {
        using (FrmDodger game = new FrmDodger())
        {
            game.mousePos = new Point(320, 240);
            // Drawing once onto an off-screen bitmap gives the target shape a lastXPos and
            // lastYPos to place the hit bullet on.
            using (Bitmap bmp = new Bitmap(640, 480))
            using (Graphics g = Graphics.FromImage(bmp))
                game.player.Draw(g, 320, 240);
            DodgerPlayerShape target = game.player.ShapeElements[0].shapecomponents[0];
            // Zero-velocity bullets stay where they are placed through IncrementFrame. The miss
            // bullet sits far from the rings drawn around the centre.
            Bullet hit = new Bullet(new Point((int)target.lastXPos, (int)target.lastYPos), new PointF(0, 0));
            Bullet miss = new Bullet(new Point(20, 400), new PointF(0, 0));
            game.bullets.Add(hit);
            game.bullets.Add(miss);
            int before = game.player.ShapeCount();

            game.NextFrame();

            Assert.False(target.Visible);
            Assert.Equal(before - 1, game.player.ShapeCount());
            Assert.False(hit.Visible);
            Assert.True(miss.Visible);
            // The score starts at 0 and gains the shape count taken after the knockout, so it
            // equals before - 1.
            Assert.Equal(before - 1, game.score);
        }
    }

    [Fact]
    public void FrameWithNoShapeLeftOffersHighScoresAndStartsANewRound()
    {
        // GameOver's dialog is modal and would block NextFrame. The closer timer still ticks
        // inside that modal loop, closes any open score form, and records that one appeared.
        using (FrmDodger game = new FrmDodger())
        using (Timer closer = new Timer { Interval = 50 })
        {
            DodgerPlayer old = game.player;
            foreach (ShapeRing SR in old.ShapeElements)
                foreach (DodgerPlayerShape DPS in SR.shapecomponents) DPS.Visible = false;
            // A leftover bullet proves the new round clears the list.
            game.bullets.Add(new Bullet(new Point(5, 5), new PointF(0, 0)));
            bool offered = false;
            closer.Tick += (s, e) =>
            {
                foreach (frmhiscores dialog in Application.OpenForms.OfType<frmhiscores>().ToList())
                {
                    offered = true;
                    dialog.Close();
                }
            };
            closer.Start();

            game.NextFrame();

            Assert.True(offered);
            Assert.NotSame(old, game.player);
            Assert.False(game.player.isDead());
            Assert.Empty(game.bullets);
            Assert.Equal(0, game.score);
        }
    }

    [Fact]
    public void ExpansionGrowsHoldsShrinksThenResets()
    {
        // The ring starts at radius 40, component radius 5 and increment 0.1, and expands toward
        // 90 and 15.
        ShapeRing ring = new ShapeRing(4, 40, 5, 0.1f, 0);
        ring.expandedradius = 90;
        ring.expandedComponentRadius = 15;
        ring.ExpandedSpeed = 0.2f;
        ring.InvokeExpansion();

        ring.CheckExpansion();
        // The radius moves 1 per tick and the component radius 0.2 per tick, so 49 ticks give 89
        // and 5 + 9.8 = 14.8.
        Assert.Equal(41, ring.getRadius(), 3);
        for (int tick = 2; tick <= 49; tick++) ring.CheckExpansion();
        Assert.Equal(89, ring.getRadius(), 3);
        Assert.Equal(14.8, ring.getComponentRadius(), 3);
        // Invoking mid-expansion does not restart the tick count.
        ring.InvokeExpansion();
        Assert.Equal(49, ring.expansiontics);
        for (int tick = 50; tick <= 550; tick++) ring.CheckExpansion();
        Assert.Equal(89, ring.getRadius(), 3);
        // After 600 ticks the radius is back to 40, but the ring only stops expanding on the next
        // tick. That tick restores the radius, component radius and increment.
        for (int tick = 551; tick <= 600; tick++) ring.CheckExpansion();
        Assert.Equal(40, ring.getRadius(), 3);
        Assert.True(ring.Expanding);
        ring.CheckExpansion();
        Assert.False(ring.Expanding);
        Assert.Equal(0, ring.expansiontics);
        Assert.Equal(40f, ring.getRadius());
        Assert.Equal(5f, ring.getComponentRadius());
        Assert.Equal(0.1f, ring.frameincrement);
    }

    [Fact]
    public void BulletHitsOnlyWhenVisibleAndStrictlyCloserThanRadiusPlusSize()
    {
        Bullet bullet = new Bullet(new Point(0, 0), new PointF(0, 0));
        // The boundary falls at distance 7 here: 6.9 hits, while exactly 7 does not.
        Assert.True(bullet.hitTest(6.9f, 0, 4));
        Assert.False(bullet.hitTest(7f, 0, 4));
        bullet.Visible = false;
        Assert.False(bullet.hitTest(0, 0, 4));
    }

    [Fact]
    public void PlayerCountsVisibleShapesAcrossRingsAndDiesWithTheLast()
    {
        // Three circles plus two letters make five shapes, so hiding four leaves one.
        DodgerPlayer player = new DodgerPlayer(new ShapeRing(3, 40, 5, 0.1f, 0), new ShapeRing("AB", 70, 10, 0.1f, 0, null, null));
        DodgerPlayerShape[] shapes = player.ShapeElements.SelectMany(r => r.shapecomponents).ToArray();
        for (int i = 0; i < 4; i++) shapes[i].Visible = false;
        Assert.Equal(1, player.ShapeCount());
        Assert.False(player.isDead());
        shapes[4].Visible = false;
        Assert.Equal(0, player.ShapeCount());
        Assert.True(player.isDead());
    }
}
