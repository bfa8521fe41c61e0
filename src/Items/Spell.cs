/*
 * Spell item that, when selected while unlocked, passes itself to SetSpell on the equipment from
 * ShopManager. It also carries an effect prefab, an animation clip, a cooldown of 0 to 59 and
 * damage.
 */
using Items;
using UnityEngine;

namespace Items
{
    [CreateAssetMenu(fileName = "New Spell", menuName = "Stickman Reaper/Spell")]

    public class Spell : Item
    {
        [Header("Свойства Супер-удара")]
        public GameObject spell;
        public AnimationClip spellClip;
        [Range(0, 59)]
        public int SpellColDown;
        public float damage;

        public override void Select()
        {
            base.Select(() => 
            { 
                SetSpell(ShopManager.GetEquipment); 
            });
        }

        public override string GetProperty_1()
        {
            // Text shown in the shop slot, for example Cooldown:5.
            return "Cooldown:" + SpellColDown;
        }

        static Equipment ee;
        private void SetSpell(Equipment equipment)
        {
            ShopManager.SetItem(() => equipment.Invoke().SetSpell(this));
        }
        public override void Reset()
        {
            base.Reset();
            SaveData();
        }
    }
}
