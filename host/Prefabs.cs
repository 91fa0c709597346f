// The prefabs the scripts load, at the paths they build (bowls, chicks, levels, hit particles), and
// those the game scene's fields point at (pieces, wall, wind generator, pin, gem, gifts).
using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds each prefab in code and registers it under the path the scripts load it from;
        /// Register hands this method to Engine.Build.
        /// </summary>
        static void Prefabs()
        {
            // A sprite object with a blank sprite and a 2D collider of type T on the same root;
            // trigger sets isTrigger, so only triggers skip physical contact.
            GameObject With<T>(string name, Transform parent = null, float x = 0, float y = 0, bool trigger = false) where T : Collider2D
            {
                GameObject go = SpriteObject(name, parent, x, y).gameObject;
                Add<T>(go).isTrigger = trigger;
                return go;
            }
            void Keep(string path, GameObject go) => Engine.RegisterPrefab(path, go);

            // Bowls: the trigger box holds the chicks spawned at (±0.15, 0..0.5); Gravity lets it fall.
            for (int b = 1; b <= 6; b++)
            {
                // Bowls 1 to 6; the children are made in the order Unit Objects, Bonus Spawn,
                // Camera Focus Point, so they sit at child indices 0, 1 and 2.
                GameObject bowl = With<BoxCollider2D>("Bowl " + b, trigger: true);
                bowl.tag = "Bowl";
                bowl.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
                BowlController controller = Add<BowlController>(bowl);
                controller.count = 10;
                controller.allUnitObjectsParent = Obj("Unit Objects", bowl.transform).transform;
                controller.bonusUnitObjectSpawnTransform = Obj("Bonus Spawn", bowl.transform, 0, 0.5f).transform;
                Obj("Camera Focus Point", bowl.transform, 0, -1);
                Add<Gravity>(bowl);
                Keep("Bowls/Bowl " + b, bowl);
                // The gift is named without a space ("Bowl3" for b = 3), which matches the
                // BowlTypes names that PlayerPrefsController uses as bowl keys.
                GameObject gift = Obj("Bowl" + b);
                // b = 3 gives (BowlTypes)2; the gift is kept at "Gifts/Bowl3".
                Add<BowlProperties>(gift).bowlType = (BowlTypes)(b - 1);
                Obj("Price", gift.transform); // the gift egg's copy hides child 0
                SpriteObject("Bowl", gift.transform);
                Keep("Gifts/" + gift.name, gift);
            }
            // Chicks (child 0 blinks) and their gift-egg copies (child 1 hidden when shown).
            foreach (ChickTypes type in Enum.GetValues(typeof(ChickTypes)))
            {
                // Capitalises only the first letter: the type chick gives "Chick", so its three
                // variants are kept at "AllChicks/Chick/Bird Chick 0" to "Bird Chick 2".
                string name = char.ToUpper(type.ToString()[0]) + type.ToString().Substring(1);
                for (int i = 0; i < 3; i++)
                {
                    GameObject chick = With<CircleCollider2D>("Bird " + name + " " + i);
                    SpriteObject("Eyes", chick.transform);
                    Add<UnitObject>(chick);
                    Add<Rigidbody2D>(chick);
                    Add<SortingGroup>(chick);
                    Keep("AllChicks/" + name + "/Bird " + name + " " + i, chick);
                }
                // The gift uses the raw enum name, so chick is kept at "Gifts/chick", in lower
                // case unlike the AllChicks folder.
                GameObject gift = Obj(type.ToString());
                Add<CharacterProperties>(gift).chickTypes = type;
                SpriteObject("Chick", gift.transform);
                Obj("Price", gift.transform);
                Keep("Gifts/" + gift.name, gift);
            }
            // The gem gift is a UI object with a RectTransform; Amount is a child of Amount Back,
            // not of the gift itself.
            GameObject gemGift = Ui("Gem Gift", null);
            Picture("Gem Icon", gemGift.transform);
            Label("Amount", Ui("Amount Back", gemGift.transform).transform);
            Keep("Gifts/Gem", gemGift);
            // Four sets, each with five Hit children carrying a ParticleSystem, which fits the
            // five-slot hitParticle array InputController plays from.
            for (int t = 0; t < 4; t++)
            {
                GameObject particles = Obj("Hit Particles " + t);
                for (int i = 0; i < 5; i++) Add<ParticleSystem>(Obj("Hit", particles.transform));
                Keep("LevelDesignElements/HitParticleEffects/" + t, particles);
            }

            // Layer 8 and the Obstacle component are what a tap on a piece needs;
            // LevelPieceGenerator.GetPiece also needs the SpriteRenderer and PieceID on this root.
            GameObject piece = With<BoxCollider2D>("Piece");
            piece.layer = ObstacleLayer;
            Add<Obstacle>(piece);
            Add<PieceID>(piece);
            Keep("Pieces/Piece", piece);
            // Walls and pins are neither on ObstacleLayer nor carry Obstacle, so InputController's
            // Obstacle check skips them.
            Keep("Pieces/Wall", With<BoxCollider2D>("Wall"));
            Keep("Pieces/Pin", With<CircleCollider2D>("Pin"));
            // Children in order: Propeller, Wind 1, Wind 2 (x 1.8), and the trigger Effector (x 1)
            // that holds the AreaEffector2D.
            GameObject wind = Obj("Wind Generator");
            WindEffector windEffector = Add<WindEffector>(wind);
            Propeller propeller = windEffector.propeller = Add<Propeller>(SpriteObject("Propeller", wind.transform).gameObject);
            propeller.wind1 = SpriteObject("Wind 1", wind.transform);
            propeller.wind2 = SpriteObject("Wind 2", wind.transform, 1.8f);
            propeller.windSpeed = 1;
            windEffector.effector = Add<AreaEffector2D>(With<BoxCollider2D>("Effector", wind.transform, 1, 0, true));
            Keep("Pieces/Wind Generator", wind);
            // A trigger circle at half scale, with Star Burst as child 0 and Trail as child 1.
            GameObject gem = With<CircleCollider2D>("Gem", trigger: true);
            gem.transform.localScale = Vector3.one * 0.5f;
            Add<Gem>(gem).starBurst = SpriteObject("Star Burst", gem.transform).gameObject;
            Add<ParticleSystem>(Obj("Trail", gem.transform));
            Keep("Gem", gem);

            // Levels, laid out downward from the bowl spawn (y 3): pieces every 2 units from y 2 (the
            // bowl rests on each until it is tapped away), the base under the last, the end 5 below it.
            for (int n = 1; n <= 300; n++)
            {
                int count = n % 5 == 3 ? 6 : 3 - n % 2; // two or three; the timed levels (3, 8, 13, ...) six
                // count 3 gives baseY -5; count 2 gives -3; count 6 gives -11, always 3 below the
                // last piece at 4 - 2 * count.
                float baseY = 1 - 2 * count;
                Transform level = Obj("Level " + n).transform, eggs = Obj("Eggs", level).transform;
                Obj("Egg", eggs, -0.2f, 1);
                Obj("Egg", eggs, 0.2f, 0.7f);
                Obj("Egg", eggs, 0, -1);
                // Level End sits at baseY - 5 and Elements at 5 - baseY inside it, so Elements
                // lands at the level's origin: with baseY -5, Level End is at -10 and Elements at
                // 0.
                Transform groups = Obj("Elements", Obj("Level End", level, 0, baseY - 5).transform, 0, 5 - baseY).transform;
                Transform walls = Obj("Walls", groups).transform, winds = Obj("Winds", groups).transform, pins = Obj("Pins", groups).transform;
                // Two walls, at x -2 and 2, each centred at (3 + baseY) / 2 with height 3 - baseY,
                // so they span from the base up to the bowl spawn: baseY -5 gives centre -1 and
                // height 8.
                for (int side = -2; side <= 2; side += 4)
                    Obj("Wall", walls, side, (3 + baseY) / 2).transform.localScale = new Vector3(0.3f, 3 - baseY, 1);
                // Levels 2, 6, 10, 14, ... get a wind; those with n % 8 == 2 (2, 10, 18, ...) get
                // period 0.
                if (n % 4 == 2)
                {
                    WindProperties properties = Add<WindProperties>(Obj("Wind", winds, -1.6f, 0));
                    properties.finalSpeed = 2;
                    properties.period = n % 8 == 6 ? 3 : 0; // periodic in levels 6, 14, 22, ...
                }
                // Levels 3, 6, 9, ... get a pin, so level 6 has both a wind and a pin.
                if (n % 3 == 0) Obj("Pin", pins, 1.4f, -1).transform.localScale = Vector3.one * 0.3f;
                Obj("Bowl Spawn", level, 0, 3);
                Obj("Base", level, 0, baseY);
                Transform pieces = Obj("Pieces", level).transform;
                for (int k = 0; k < count; k++)
                {
                    GameObject marker = Obj("Piece", pieces, 0, 2 - 2 * k);
                    marker.transform.localScale = new Vector3(2.4f, 0.4f, 1);
                    // Ids cycle 0, 1, 2, 3, 0, 1 for six pieces, so they stay within 0 to 3 as
                    // sprite indexes.
                    Add<PieceID>(marker).id = k % 4;
                }
                if (n % 5 == 4) // a bomb and a sting in levels 4, 9, 14, ...
                {
                    Transform hazards = Obj("Hazards", level).transform;
                    GameObject bombObject = With<CircleCollider2D>("Bomb", hazards, -1.2f, -1, true);
                    Bomb bomb = Add<Bomb>(bombObject);
                    bomb.isActive = true;
                    bomb.durationBeforeExplode = 2;
                    bomb.bombSpriteGameObject = SpriteObject("Bomb Sprite", bombObject.transform).gameObject;
                    bomb.explosionEffect = Add<ParticleSystem>(Obj("Explosion", bombObject.transform));
                    (bomb.pointEffector2D = Add<PointEffector2D>(bombObject)).enabled = false;
                    // The Sting has children in the order Sting Body (a trigger circle with a
                    // Rigidbody2D), Sting Start at x -1 and Sting Stop at x 1, and it moves
                    // between the last two over duration 1.
                    Sting sting = Add<Sting>(Obj("Sting", hazards, 0, -2));
                    Add<Rigidbody2D>(With<CircleCollider2D>("Sting Body", sting.transform, 0, 0, true));
                    sting.startPos = Obj("Sting Start", sting.transform, -1).transform;
                    sting.stopPos = Obj("Sting Stop", sting.transform, 1).transform;
                    sting.duration = 1;
                }
                // Registered at "LevelDesignElements/StaticLevels/Level n", with the level's
                // children in the order Eggs, Level End, Bowl Spawn, Base, Pieces, and Hazards
                // when present.
                Keep("LevelDesignElements/StaticLevels/Level " + n, level.gameObject);
            }
        }
    }
}
