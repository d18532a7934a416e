/*
 * Models one shape placed on a ring at Angle radians and DistanceRadius from the ring's centre.
 * incrementAngle caches the X offset from the sine and the Y offset from the cosine, and Draw adds
 * them to the centre it is given. Draw also stores the resulting centre in lastXPos and lastYPos,
 * which HitTest reads. So a hit test reflects where the shape was at its most recent Draw call.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

namespace DalraVan {
    public class DodgerPlayerShape {
        private float mRadius = 0.0f;
        private float mDistanceRadius = 0.0f;
        private float mXOffset = 0f, mYOffset = 0f;
        public float lastXPos;
        public float lastYPos;
        public enum ShapeTypeConstants {
            Shape_Circle,
            Shape_Square,
            Shape_Letter,
            Shape_Image
        }
        
        // for drawing the shapes, we can either use a Brush and a pen to draw the objects,
        // or an associated image.
        public Image DrawPicture {
            set;
            get;
        }
        public WeakReference Owner {
            private set;
            get;
        }
        public float Angle {
            private set;
            get;
        }
        public Brush DrawBrush{
            set;
            get;
        }
        public Pen DrawPen {
            set;
            get;
        }
        public int IterativeCount {
            private set;
            get;
        }
        public ShapeTypeConstants ShapeType {
            set;
            get;
        }

        public float Radius {
            get {
                return mRadius;
            }
            set {
                mRadius = value;
            }
        }

        public bool Visible {
            set;
            get;
        }

        public float DistanceRadius {
            get {
                return mDistanceRadius;
            }
            set {
                mDistanceRadius = value;
                incrementAngle();
            }
        }
        public float Diameter {
            get {
                return mRadius * 2.0f;
            }
            set {
                mRadius = value / 2.0f;
                incrementAngle();
                // 100 (diameter) / 2 = 50(radius) 
            }
        }   
        // these values are for drawing letters on the circle as well.
        public String LetterShapeString = "A";
        public Font LetterShapeFont = new Font("Tahoma",24.0f);
        public DodgerPlayerShape(ShapeRing parent, 
            float pAngle,
            Brush pDrawBrush,
            Pen pDrawPen,
            float pRadius,
            float pDistanceRadius) {
            // Set to the parent's component count at construction plus one. For example, a ring
            // already holding 3 shapes gives 4.
            IterativeCount = parent.shapecomponents.Count() + 1;     
            // Held as a WeakReference, so the shape does not keep its parent ring alive.
            Owner = new WeakReference(parent);
            Angle = pAngle;
            DrawBrush = pDrawBrush;
            DrawPen = pDrawPen;
            mRadius = pRadius;
            mDistanceRadius = pDistanceRadius;
            // The fields were assigned directly, bypassing the property setters, so the offsets
            // must be computed here once.
            incrementAngle();
            Visible = true;
        }
        // calculate Xoffset and Yoffset given New Angle
        public void incrementAngle() {
            incrementAngle(0.0f);
        }
        /// <summary>
        /// Angle is in radians because Math.Sin and Math.Cos take radians. With DistanceRadius 40,
        /// angle 0 gives offsets (0, 40), directly below the centre since screen Y grows downward.
        /// Angle π/2 gives (40, 0).
        /// </summary>
        public void incrementAngle(float incrementamount) {
            Angle += incrementamount;

            mXOffset = (float)Math.Sin (Angle) * mDistanceRadius;
            mYOffset = (float)Math.Cos(Angle) * mDistanceRadius;
        }
        public void Draw(Graphics g, float xPos, float yPos) {
            // The position is recorded even when the shape is hidden.
            lastXPos = xPos + mXOffset;
            lastYPos = yPos + mYOffset;
            if (Visible == true) {
               // The rectangle is the bounding box centred on the shape's own centre. For radius
               // 10, centre (100, 100) and offsets (0, 40), it is (90, 130, 20, 20).
               RectangleF drawRect = new RectangleF(
                  xPos - mRadius + mXOffset,
                  yPos - mRadius + mYOffset,
                  Diameter, Diameter);
                if (DrawBrush is System.Drawing.Drawing2D.LinearGradientBrush) {                    
                    System.Drawing.Drawing2D.LinearGradientBrush gradientBrush = (System.Drawing.Drawing2D.LinearGradientBrush)DrawBrush;
                    // The transform is reset before translating so that offsets do not pile up
                    // over successive frames. The gradient is anchored to the player's centre, so
                    // it moves with the player.
                    gradientBrush.ResetTransform();                    
                    gradientBrush.TranslateTransform(xPos, yPos);
                    gradientBrush.WrapMode = System.Drawing.Drawing2D.WrapMode.TileFlipXY;
                }
                if (ShapeType == ShapeTypeConstants.Shape_Circle) {
                    g.FillEllipse(DrawBrush, drawRect);
                    g.DrawEllipse(DrawPen, drawRect);
                }
                else if (ShapeType == ShapeTypeConstants.Shape_Square) {
                    g.FillRectangle(DrawBrush, drawRect);
                    g.DrawRectangle(DrawPen, drawRect.Left, drawRect.Top, drawRect.Width, drawRect.Height);
                }
                else if (ShapeType == ShapeTypeConstants.Shape_Letter) {
                    // The letter is laid out inside the shape's bounding box using DrawBrush. No
                    // pen outline is drawn.
                    g.DrawString(LetterShapeString, LetterShapeFont, DrawBrush, drawRect);
                }
                else if(ShapeType == ShapeTypeConstants.Shape_Image) {
                    if (DrawPicture != null) {
                        // If DrawImage throws, the message is written to debug output and the
                        // image is not drawn for this frame.
                        try {
                            g.DrawImage(DrawPicture, drawRect);
                        }
                        catch (Exception er) {
                            Debug.Print (er.Message);
                        }
                    }
                }                
            }
        }

        public bool HitTest(Bullet WithBullet) {
            // The test uses the centre from the last Draw call together with mRadius.
            return WithBullet.hitTest(lastXPos, lastYPos, mRadius);
        }
    }
}
