using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Timers;

namespace DalraVan 
{
    public class Bullet
    {
        /// <summary>
        /// Raised once per frame by IncrementFrame, before the bullet moves.
        /// </summary>
        public delegate void EnterFrameEvent(Bullet bulletobj);
        public event EnterFrameEvent EnterFrame;
        public PointF Location { get; set; }
        public PointF Velocity { get; set; }
        public Brush DrawBrush { get; set; }
        public Pen DrawPen { get; set; }
        public Image drawImage { get; set; }
        public int Size { get; set; }
        public bool Visible { get; set; }
        public Bullet(Point initialLocation, PointF pVelocity, Brush pBulletBrush, Pen pBulletPen, int BulletSize)
        {
            /*Store the bullets initial params*/
            Location = initialLocation;//Location of the bullet
            Velocity = pVelocity;//x,y velocity of bullet
            DrawBrush = pBulletBrush;//Color and style to fill bullet
            DrawPen = pBulletPen;//The outline and style of bullet
            Size = BulletSize;//Size of bullet in pixels
            Visible = true;//true if the bullet should be drawn
        }
        public Bullet(Point initialLocation, PointF pVelocity)
        {
            /*Bullet constructor that initializes bullets with default appearnce*/
            /*Store the bullets initial params*/
            Location = initialLocation;//Location of the bullet
            Velocity = pVelocity;//x,y velocity of bullet
            DrawBrush = new SolidBrush(Color.Gray);//Color and style to fill bullet
            DrawPen = new Pen(Color.Black);//The outline and style of bullet
            Size = 3;//Size of bullet in pixels
            Visible = true;//true if the bullet should be drawn
        }
        public void IncrementFrame()
        {

            /*This is called once per frame and moves the bullet according to its velocity*/
            if (EnterFrame != null) EnterFrame(this);
            Location = new PointF(Location.X + Velocity.X, Location.Y + Velocity.Y);
        }
        public void Draw(Graphics g)
        {

            /*This is called once per frame and draws the bullet to the screen.*/
            if (Visible == false) return;//No reason to draw if the bullet is invisible
            // Size / 2 is integer division. Size 3 gives an offset of 1, so the box spans from x-1
            // to x+2.
            RectangleF bulletbounds = new RectangleF(Location.X - Size / 2, Location.Y - Size / 2, Size, Size);//The bounding rectangle of the point
            if (drawImage == null)
            {

                /*Fill the rectangles appearence to represent a point*/
                g.FillEllipse(DrawBrush, bulletbounds);
                g.DrawEllipse(DrawPen, bulletbounds);//Draw the point to the screen
            }
            else
            {
                g.DrawImage(drawImage, bulletbounds);
            }
        }
        float distance(float x1, float y1, float x2, float y2)
        {
            return (float)Math.Sqrt(Math.Pow(x2 - x1, 2d) + Math.Pow(y2 - y1, 2d));
        }
        bool isCircletouchedbyLine(float circleposX, float circleradius, float circleposY, PointF PointA, PointF PointB)
        {
            return getdistToLine(circleposX, circleposY, PointA.X, PointA.Y, PointB.X, PointB.Y) < circleradius;
        }
        float getdistToLine(float x, float y, float x1, float y1, float x2, float y2)
        {
            //from http://stackoverflow.com/questions/849211/shortest-distance-between-a-point-and-a-line-segment
            var A = x - x1;
            var B = y - y1;
            var C = x2 - x1;
            var D = y2 - y1;
            var dot = A * C + B * D;
            var len_sq = C * C + D * D;
            // param is how far along the segment the point projects, as a fraction of its length.
            // For point (5,5) and segment (0,0)-(10,0): dot=50, len_sq=100, param=0.5, nearest
            // point (5,0), distance 5.
            var param = dot / len_sq;

            float xx, yy;

            // Outside 0..1 the nearest point is an endpoint rather than on the line beyond it, so
            // the result is distance to the segment, not the infinite line.
            if (param < 0)
            {
                xx = x1;
                yy = y1;
            }
            else if (param > 1)
            {
                xx = x2;
                yy = y2;
            }
            else
            {
                xx = x1 + param * C;
                yy = y1 + param * D;
            }

            return distance(x, y, xx, yy);
        }
        public bool hitTest(float xPos, float yPos, float Radius)
        {
            if (Visible == false) return false;//No collision testing against an invisible bullet
            // A hit needs the centre distance to be strictly less than Radius + Size, and an
            // invisible bullet never hits.
            return distance(xPos, yPos, Location.X, Location.Y) < Radius + Size;
        }
    }

    public class ShapeRing 
    {
        public List<DodgerPlayerShape> shapecomponents;
        private Point mParentOffset;
        private DodgerPlayerShape mParentshape;

        /// <summary>
        /// Raised at the start of each Draw call.
        /// </summary>
        public delegate void perFrame(ShapeRing objRing);
        public event perFrame FrameEnter;
        public float frameincrement { get; set; }
        public float contractedradius;
        public float contractedComponentRadius;
        public float contractedSpeed;


        /*Do not use this on its own*/
        public ShapeRing(string shapesString, float Radius, float componentradius, float pframeincrement, float initangle, Func<int, Brush> shapeBrushfunc, Func<int, Pen> shapePenFunc)
            : this(shapesString.Length, Radius, componentradius, pframeincrement, initangle, shapeBrushfunc, shapePenFunc)
        {
            int curshape = 0;
            foreach (DodgerPlayerShape psdp in shapecomponents)
            {
                psdp.ShapeType = DodgerPlayerShape.ShapeTypeConstants.Shape_Letter;
                psdp.LetterShapeFont = new Font("Arabia",28f);
                psdp.LetterShapeString = shapesString[curshape].ToString();
                curshape++;
            }
        }

        public long expansiontime = 50;
        public float expandedradius = 5f;
        public float expandedTime = 500f;
        public long shrinktime = 50;
        public float expandedComponentRadius = 45f;
        public float ExpandedSpeed = 0f;

        public bool Expanding = false;

        public long expansiontics = 0;

        public void InvokeExpansion()
        {
            /*Lets this shape ring know it has been signaled
             * called on a class that governs a combo object
             * such as the yin-yang-diamond-square-triangle combination
             * */
            if (!Expanding)
            {
                Expanding = true;
                expansiontics = 0;
            }
        }
        /// <summary>
        /// These read the first shape only, so the ring must hold at least one shape. The setters
        /// keep all shapes equal.
        /// </summary>
        public float getComponentRadius(){return shapecomponents.First().Radius;}
        public void setComponentRadius(float newradius){foreach (DodgerPlayerShape lsdp in shapecomponents) lsdp.Radius = newradius;}
        public float getRadius(){return shapecomponents.First().DistanceRadius;}
        public void setRadius(float newradius){foreach (DodgerPlayerShape lsdp in shapecomponents){lsdp.DistanceRadius = newradius;}}

        /*Standard Constructor that takes shapebrush and shape pen delegates*/
        public ShapeRing(float numshapes, float Radius, float componentradius, float pframeincrement, float initangle, Func<int, Brush> shapeBrushfunc, Func<int, Pen> shapePenFunc)
        {
            shapecomponents = new List<DodgerPlayerShape>();//Create an empty list of shapes
            frameincrement = pframeincrement;//take note of the increment so we know where it was
            // Shapes are spread evenly round the circle. Four shapes give π/2 apart, starting at
            // initangle.
            float ShapeAngleDistance = (float)(2 * Math.PI / numshapes);//the shapes need to turn around a distance based on how many there are
            contractedradius = Radius;
            contractedComponentRadius = componentradius;
            contractedSpeed = pframeincrement;
            // Expanded values start equal to the contracted ones, so an expansion changes nothing
            // until the expanded fields are set after construction. Only the timing fields keep
            // their defaults.
            expandedradius = contractedradius;
            ExpandedSpeed = contractedSpeed;
            expandedComponentRadius = contractedComponentRadius;
            // Without a delegate, every shape shares this one brush and pen. With a delegate, each
            // shape gets whatever it returns for its index.
            Brush shapeBrush = new SolidBrush(Color.Red);
            Pen shapePen = new Pen(Color.Black);
            for (int i = 0; i < numshapes; i++)
            {
                /*Create a new shape, supply a custom delegate if specified*/
                if (shapeBrushfunc != null) shapeBrush = shapeBrushfunc(i);
                if (shapePenFunc != null) shapePen = shapePenFunc(i);
                shapecomponents.Add(new DodgerPlayerShape(this, (initangle + ShapeAngleDistance * i), 
                    shapeBrush, shapePen, componentradius, Radius));
                //Add it to our list
            }
        }
        public ShapeRing(float numshapes, float Radius, float componentradius, float pframeincrement, float initangle)
            :this(numshapes, Radius, componentradius, pframeincrement, initangle, (w=>new SolidBrush(Color.Red)), (w=>new Pen(Color.Black)))
        {
        }

        public void CheckExpansion()
        {
            if (Expanding)
            {
                // These are per-tick steps for each phase. Contracted radius 40, expanded 90 and
                // expansiontime 50 give 1 pixel per tick while growing. If expanded equals
                // contracted, every step is 0.
                float radiusGrowStep = (expandedradius - contractedradius) / expansiontime;
                float radiusShrinkStep = (expandedradius - contractedradius) / shrinktime;
                float componentGrowStep = (expandedComponentRadius - contractedComponentRadius) / expansiontime;
                float componentShrinkStep = (expandedComponentRadius - contractedComponentRadius) / shrinktime;
                float speedGrowStep = (this.ExpandedSpeed - contractedSpeed) / expansiontime;
                float speedShrinkStep = (this.ExpandedSpeed - contractedSpeed) / shrinktime;
                // Phases by tick: below expansiontime it grows, up to expansiontime+expandedTime
                // it holds, then it shrinks until +shrinktime, and after that it resets. With the
                // defaults, ticks 1-49 grow, 50-550 hold, 551-599 shrink, and 601 resets. On ticks
                // equal to a boundary (550, 600) nothing changes.
                expansiontics += 1;
                if (expansiontics < expansiontime)
                {
                    setRadius(this.getRadius() + radiusGrowStep);
                    setComponentRadius(this.getComponentRadius()+ componentGrowStep);
                    frameincrement += speedGrowStep;
                }
                else if (expansiontics > expansiontime + expandedTime && expansiontics < expansiontime + expandedTime + shrinktime)
                {
                    setRadius(this.getRadius() - radiusShrinkStep);
                    setComponentRadius(this.getComponentRadius() - componentShrinkStep);
                    frameincrement -= speedShrinkStep;
                }
                else if (expansiontics >  expansiontime + expandedTime + shrinktime)
                {
                    // Snapping to the stored contracted values undoes any float drift left by the
                    // stepwise growth and shrink.
                    expansiontics = 0;
                    Expanding = false;
                    setRadius(contractedradius);
                    setComponentRadius(contractedComponentRadius);
                    frameincrement = contractedSpeed;
                }
            }
        }
        /*Steps all of the shapes*/
        public void IncrementAngle()
        {
            // Expansion is applied first so this frame's angle step uses the updated
            // frameincrement.
            CheckExpansion();
            foreach (DodgerPlayerShape curshape in shapecomponents)
            {
                curshape.incrementAngle(frameincrement);
            }
        }
        
        /*Is this bullet colliding with any part of the shape?*/
        public List<DodgerPlayerShape> HitTest(Bullet WithBullet)
        {
            // Only visible shapes count. An invisible bullet always yields an empty list.
            return shapecomponents.FindAll
                (w => WithBullet.Visible == true && w.HitTest(WithBullet) && w.Visible == true)
                .ToList(); 
        }
        public void SetShapeImage(Image ImageShape)
        {
            foreach (DodgerPlayerShape curshape in shapecomponents)
            {
                curshape.ShapeType = DodgerPlayerShape.ShapeTypeConstants.Shape_Image;
                curshape.DrawPicture = ImageShape;
            }
        }
        public void SetShapeFont(Font fontset)
        {
            foreach (DodgerPlayerShape curshape in shapecomponents)
            {
                curshape.LetterShapeFont = fontset;
            }
        }
        public void Draw(Graphics g, float xPos, float yPos)
        {
            // Handlers run before drawing, so changes they make show this frame.
            if (FrameEnter!=null)
                FrameEnter(this);
            foreach (DodgerPlayerShape curshape in shapecomponents)
            {
                // A parented ring ignores xPos/yPos and draws at the parent's last drawn position.
                if (ParentShape == null)
                    curshape.Draw(g, xPos+ParentOffset.X, yPos+ParentOffset.Y);
                else
                    curshape.Draw(g, ParentOffset.X, ParentOffset.Y);
            }
        }
        public DodgerPlayerShape ParentShape
        {
            /*When set, signals to the ring not to draw individually, this parent shape will be referenced for offset*/
            get
            {
                return mParentshape;
            }
            set
            {
                mParentshape = value;
            }
        }
        public Point ParentOffset
        {
            get
            {
                if (ParentShape != null)
                {
                    // The parent's last position is cast to int, dropping the fraction.
                    return new Point((int)ParentShape.lastXPos, (int)ParentShape.lastYPos);
                }
                else return mParentOffset;
            }
            set
            {
                mParentOffset = value;
            }
        }
    }
}
