/*
 * Groups a set of ShapeRing objects into one player and passes each per-frame call on to every
 * ring: Increment advances ring angles, Draw paints all rings around one shared centre, and
 * InvokeExpansion forwards to each ring. Whether the player is alive, and how many shapes it has,
 * comes from scanning each ring's shapecomponents for Visible shapes. So hiding a shape is what
 * removes it from play.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DalraVan {
    // a 'player' is a collection of rings.
    public class DodgerPlayer {
        private List<ShapeRing> mShapeElements;
        private Object mTag;

        public List<ShapeRing> ShapeElements {
            get {
                return mShapeElements;
            }
            set {
                mShapeElements = value;
            }
        }
        public Object Tag {
            set { mTag = value; }
            get { return mTag; }
        }
        public DodgerPlayer(List<ShapeRing> pShapeElements) {
            ShapeElements = pShapeElements;
        }
        /// <summary>
        /// The params array is turned into a list. Calling with no rings gives an empty list, for
        /// which isDead returns true and ShapeCount returns 0.
        /// </summary>
        public DodgerPlayer(params ShapeRing[] rings) : this(rings.ToList<ShapeRing>()) {            
        }

        /// <summary>
        /// Returns false at the first visible shape found in any ring. It returns true when every
        /// shape is hidden or there are no rings at all.
        /// </summary>
        public bool isDead() {
            foreach (ShapeRing SR in ShapeElements) {
                foreach (DodgerPlayerShape DPS in SR.shapecomponents) {
                    if (DPS.Visible == true)
                        return false;
                }
            }
            return true;
        }

        public void InvokeExpansion() {
            foreach (ShapeRing RN in ShapeElements) RN.InvokeExpansion();
        }

        public int ShapeCount() {
            int count = 0;
            foreach(ShapeRing SR in ShapeElements) {
                foreach(DodgerPlayerShape DPS in SR.shapecomponents) {
                    if (DPS.Visible == true)
                        count++;
                }
            }
            return count;
        }
        public void Increment() {
            foreach(ShapeRing SH in ShapeElements) {
                SH.IncrementAngle();
            }
        }
        public void Draw(Graphics g, float xPos, float yPos) {
            foreach(ShapeRing SH in ShapeElements) {
                SH.Draw(g, xPos, yPos);
            }
        }
        public void CheckBullet() {
        }

        public float getMaxRadius() {
            // return the radius of the shape with the highest radius.
            float max = 0.0f;
            // setyet makes the first ring's radius the starting maximum even if it is below 0. For
            // example, radii 30, 80 and 50 give 80, and an empty ring list gives 0.
            bool setyet = false;
            foreach (ShapeRing SR in ShapeElements) {
                if ((!setyet) || SR.getRadius() > max) {
                        max = SR.getRadius();
                        setyet = true;
                }
            }
            return max;
        }
    }
}
