/*
 * Weapon item that also levels up. AddExp adds experience and raises currentLvl once currentLvl *
 * expToNextLevel is passed. Every countLvlToNextEvolution levels it also raises evolutionLvl, up
 * to 3, and invokes a callback. SaveData stores the unlock flag, level, exp and evolution level as
 * one semicolon-separated PlayerPrefs string, and LoadData reads the same four fields in that
 * order. Selecting an unlocked weapon passes it to the equipment's SetWeapon.
 */
using Items;
using UnityEngine;


namespace Items
{
    [CreateAssetMenu(fileName = "Weapon", menuName = "Stickman Reaper/Weapon")]
    public class Weapon : Item
    {
        [Header("Свойства Оружия")]
        [Space(8)]
        public float damage;
        public Sprite[] sprites;
        public RuntimeAnimatorController[] runtimeAnimator = new RuntimeAnimatorController[3];

        public AnimationClip WeaponSpellClip;
        public GameObject Weaponspell;
        public AudioClip WeaponSpellMainSound;

        [Header("Инфо")]
        [Range(1, 3)]
        public int evolutionLvl = 1;
        [Tooltip("Требуется опыта до следующего уровня * level")]
        public int expToNextLevel = 10;
        public int countLvlToNextEvolution = 3;
        public int currentLvl = 1;
        public float exp;
        [Range(0, 59)]
        public int SpellColDown;
        public float spelldamage;
      

        public override void Select()
        {
            base.Select(() => 
            { 
                SetWeapon(ShopManager.GetEquipment); 
            });
            
        }


        public override string GetProperty_1()
        {
            return "Damage:" + damage;
        }

        static Equipment eg;
        private void SetWeapon(Equipment equipment)
        {
            ShopManager.SetItem(()=> equipment.Invoke().SetWeapon(this));
        }
        public void AddExp(float exp, System.Action<Weapon> evolutionProcess)
        {
            this.exp += exp;
            // At level 2 with expToNextLevel 10 the threshold is 20, so exp 25 becomes 5 and the
            // level becomes 3. Exp exactly equal to the threshold does not level up. At most one
            // level is gained per call.
            if (this.exp > currentLvl * expToNextLevel)
            {
                this.exp -= currentLvl * expToNextLevel;
                currentLvl++;

                // With countLvlToNextEvolution 3, evolution 1 becomes 2 when the level reaches 4,
                // and 2 becomes 3 at level 7. Once evolution is 3, the callback no longer fires.
                if (currentLvl > evolutionLvl * countLvlToNextEvolution && evolutionLvl < 3)
                {
                    evolutionLvl++;
                    evolutionProcess.Invoke(this);
                }
            }
            SaveData();
        }

        public override void SaveData()
        {
            // The field order must match the indices read in LoadData.
            string saveString = string.Format("{0};{1};{2};{3}", unlocked.ToString(), currentLvl.ToString(), exp.ToString(), evolutionLvl.ToString());
            PlayerPrefs.SetString(name, saveString);
            PlayerPrefs.Save();
        }
        public override void LoadData()
        {
            if (!PlayerPrefs.HasKey(name))
            {
                return;
            }
            var saveString = PlayerPrefs.GetString(name);
            // Expects four fields, in the order SaveData writes them.
            var separatedData = saveString.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);

            unlocked = bool.Parse(separatedData[0]);
            currentLvl = int.Parse(separatedData[1]);
            exp = float.Parse(separatedData[2]);
            evolutionLvl = int.Parse(separatedData[3]);
        }

        public override void Reset()
        {
            // base.Reset calls this class's SaveData while the old level values are still set, so
            // the final SaveData is what leaves level 1, exp 0 and evolution 1 stored.
            base.Reset();
            currentLvl = 1;
            exp = 0;
            evolutionLvl = 1;
            SaveData();
        }
    }
}
