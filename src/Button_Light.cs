/*
 * A one-shot switch. Once something sets it active, a Trigger call flips every owned object's
 * IsActive and disarms the switch. Later calls do nothing until it is made active again.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DorroRix
{
    public class Button_Light : TriggerableObject
    {
        public List<TriggerableObject> OwnedObjects = new List<TriggerableObject>();

        public Button_Light()
        {
            collidesWithEntities = false;
            collidesWithTiles = false;

            width = 64;
            height = 64;

            weight = 0;
        }

        public void Trigger()
        {
            if (!IsActive)
            {
                return;
            }

            foreach (TriggerableObject obj in OwnedObjects)
            {
                obj.IsActive = !obj.IsActive;
            }

            IsActive = false;
        }
    }
}
