/*
 * A mouse-driven dodging game form. A timer ticks every 20 ms and calls NextFrame, which turns the
 * player, moves bullets and prunes them, spawns new bullets aimed at the mouse, hides each shape a
 * bullet touches, and adds the remaining shape count to the score. When no shape is left, the
 * timer stops, GameOver offers the high score tables, and NewRound resets player, bullets and
 * score before restarting the timer. Mouse moves set mousePos, which both the drawing and the aim
 * of new bullets read, and a click triggers the player's expansion. The state is internal so tests
 * can drive frames directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace DalraVan
{
    public partial class FrmDodger : Form
    {
        // the game's id on the online high score server.
        private const int GameWebID = 1;
        /// <summary>
        /// Length in pixels of each bullet's per-frame velocity; AddBullet scales the aim direction
        /// to it.
        /// </summary>
        private const float BulletSpeed = 4f;
        private Random rnd = new Random();
        internal DodgerPlayer player;
        internal List<Bullet> bullets = new List<Bullet>();
        internal int score = 0;
        internal Point mousePos;

        public FrmDodger()
        {
            InitializeComponent();
            // Starts the aim at the client centre, (320, 240) for the 640x480 client, until the
            // mouse moves. It must follow InitializeComponent, which sets ClientSize and creates
            // the timer NewRound starts.
            mousePos = new Point(ClientSize.Width / 2, ClientSize.Height / 2);
            NewRound();
        }

        private void NewRound()
        {
            Color[] colors = { Color.Red, Color.Orange, Color.Gold, Color.Green, Color.Blue, Color.Purple };
            // Colours cycle by shape index modulo six, so index 7 gets Orange.
            Func<int, Brush> brushes = i => new SolidBrush(colors[i % colors.Length]);
            // Eight shapes at radius 40 with component radius 8 and frame increment 0.05. The
            // expanded values below are what a click makes the ring move toward.
            ShapeRing circles = new ShapeRing(8, 40, 8, 0.05f, 0, brushes, null);
            circles.expandedradius = 90;
            circles.expandedComponentRadius = 12;
            circles.ExpandedSpeed = 0.1f;
            // One shape per letter of the text. Its increment has the opposite sign to the
            // circles.
            ShapeRing letters = new ShapeRing("DODGER", 75, 22, -0.03f, 0, brushes, null);
            letters.expandedradius = 150;
            letters.expandedComponentRadius = 26;
            letters.ExpandedSpeed = -0.06f;
            player = new DodgerPlayer(circles, letters);
            // Clearing bullets and score and restarting the timer that NextFrame stopped is what
            // turns a finished round into a fresh one.
            bullets.Clear();
            score = 0;
            tmrFrame.Start();
        }

        // one frame of the game: turn the player, move, add and drop bullets, knock out hit shapes.
        internal void NextFrame()
        {
            player.Increment();
            foreach (Bullet b in bullets) b.IncrementFrame();
            // Drops bullets hidden by a hit in the previous frame, and any whose rounded position
            // has left the client area.
            bullets.RemoveAll(b => !b.Visible || !ClientRectangle.Contains(Point.Round(b.Location)));
            // About one frame in fifteen, roughly 3.3 bullets a second at 50 frames a second.
            if (rnd.Next(15) == 0) AddBullet();
            foreach (Bullet b in bullets)
            {
                foreach (ShapeRing SR in player.ShapeElements)
                {
                    // A bullet can knock out several shapes in the same frame. It stays in the
                    // list, hidden, until the next frame's RemoveAll.
                    foreach (DodgerPlayerShape DPS in SR.HitTest(b))
                    {
                        DPS.Visible = false;
                        b.Visible = false;
                    }
                }
            }
            // Each frame adds the shapes still visible, so 14 shapes left adds 14 points per
            // frame.
            score += player.ShapeCount();
            Invalidate();
            if (player.isDead())
            {
                // Stopping first keeps timer ticks from running more frames while GameOver's modal
                // dialogs pump messages.
                tmrFrame.Stop();
                GameOver();
                NewRound();
            }
        }

        private void AddBullet()
        {
            // w and h are the last pixel indices. One of four edges is picked, and rnd.Next
            // excludes the upper bound.
            int w = ClientSize.Width - 1, h = ClientSize.Height - 1;
            Point start;
            switch (rnd.Next(4))
            {
                case 0: start = new Point(rnd.Next(w), 0); break;
                case 1: start = new Point(rnd.Next(w), h); break;
                case 2: start = new Point(0, rnd.Next(h)); break;
                default: start = new Point(w, rnd.Next(h)); break;
            }
            float dx = mousePos.X - start.X, dy = mousePos.Y - start.Y;
            // The floor of 1 avoids dividing by zero when the mouse is on the start point. From
            // (0,0) toward (300,400) the length is 500, giving velocity (2.4, 3.2).
            float length = Math.Max(1f, (float)Math.Sqrt(dx * dx + dy * dy));
            bullets.Add(new Bullet(start, new PointF(dx / length * BulletSpeed, dy / length * BulletSpeed)));
        }

        private void GameOver()
        {
            frmhiscores hiscores = new frmhiscores(GameWebID);
            // A result above zero means the score places in the local table.
            if (hiscores.IsEligible(score) > 0)
            {
                string name = Interaction.InputBox("Your name:", "High Score " + score, "");
                // InputBox returns an empty string on cancel, which skips posting.
                if (name != "")
                {
                    hiscores.PostScore(name, score);
                    // A WebException from the online check or submit is swallowed; the local score
                    // is already posted.
                    try
                    {
                        if (hiscores.IsEligible_Internet(score) > 0)
                            hiscores.SubmitInternetScore(name, score);
                    }
                    catch (WebException)
                    {
                    }
                }
            }
            // The table is shown whether or not the score qualified.
            hiscores.ShowDialog(this);
        }

        private void tmrFrame_Tick(object sender, EventArgs e)
        {
            NextFrame();
        }

        private void FrmDodger_Paint(object sender, PaintEventArgs e)
        {
            player.Draw(e.Graphics, mousePos.X, mousePos.Y);
            foreach (Bullet b in bullets) b.Draw(e.Graphics);
            e.Graphics.DrawString("Score: " + score, Font, Brushes.Black, 4, 4);
        }

        private void FrmDodger_MouseMove(object sender, MouseEventArgs e)
        {
            mousePos = e.Location;
        }

        private void FrmDodger_MouseClick(object sender, MouseEventArgs e)
        {
            player.InvokeExpansion();
        }
    }
}
