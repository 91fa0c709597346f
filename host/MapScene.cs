// "Map Scene": the map of thirty islands of ten level markers and a last part, the camera that the
// player drags through the "Map Canvas", clouds, the rolling map character, the bowl catalog and the
// "Level Select" test buttons. Child order follows LevelMapController, MapDesignerScript and BowlCatalog.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// World distance between neighbouring markers on an island, so one island of ten spans 40
        /// units.
        /// </summary>
        public const float LevelSpacing = 4;
        /// <summary>
        /// Thirty islands of ten markers give 300 levels.
        /// </summary>
        public const int Islands = 30;

        /// <summary>
        /// Builds the map scene; the controller, camera mover and catalog are wired to the same
        /// objects the loops create.
        /// </summary>
        static void MapScene()
        {
            Camera camera = Common();
            Add<CameraSizeCalculater>(camera.gameObject);
            Transform cam = camera.transform;
            // Camera children at z 100 marking the top, bottom and cloud points.
            Obj("Top Point", cam, 0, 5, 100);
            Obj("Bottom Point", cam, 0, -5, 100);
            Obj("Left Cloud Point", cam, -3, 0, 100);
            Obj("Right Cloud Point", cam, 3, 0, 100);

            // The map as the editor (MapDesignerScript) left it: islands of ten markers, then the last part.
            Transform map = Obj("Map").transform;
            // Filled side by side in one loop, so list positions follow island order.
            List<GameObject> levels = new List<GameObject>(), islands = new List<GameObject>(), locks = new List<GameObject>();
            // Runs 31 times: indexes 0 to 29 are islands, and 30 is the last part, which gets a
            // lock but no markers. Island i starts at y = i * 40, so i = 2 sits at 80.
            for (int i = 0; i <= Islands; i++)
            {
                Transform part = Obj(i < Islands ? "Island " + (i + 1) : "Last Part", map, 0, i * 10 * LevelSpacing).transform;
                Transform markers = Obj("Levels", part).transform;
                if (i < Islands)
                {
                    islands.Add(part.gameObject);
                    // Level numbers run i * 10 + j + 1, sides alternate by j, and y steps by
                    // LevelSpacing. For example, i = 2, j = 1 gives level 22 at x 2, y 4.
                    for (int j = 0; j < 10; j++) levels.Add(Marker(i * 10 + j + 1, markers, j % 2 == 0 ? -2 : 2, j * LevelSpacing));
                }
                // 31 locks; only the first island's lock starts open.
                locks.Add(PartLock(part, i == 0));
            }

            Transform min = Obj("Map Min").transform, max = Obj("Map Max", null, 0, 5).transform;
            Transform ui = Ui("Map UI", null).transform;
            GameObject controller = Obj("Level Map Controller");
            LevelMapController mapController = Add<LevelMapController>(controller);
            Add<RayCastController>(controller);
            mapController.levels = levels;
            mapController.islands = islands;
            mapController.partLocks = locks;
            mapController.Map = map;
            mapController.minPointOfMap = min;
            mapController.maxPointOfMap = max;
            mapController.totalStarText = Label("Total Star Text", ui);
            // locks[1] is the second part's lock; child 0 is its locked view and that view's child
            // 0 is the locked island sprite, so this depends on PartLock's child order.
            mapController.lockedIslandSpriteRenderer = locks[1].transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>();

            // Added to the same camera that carries the size calculator.
            CameraMovementController mover = Add<CameraMovementController>(camera.gameObject);
            mover.canvasObject = Ui("Map Canvas", null).transform;
            mover.min = min;
            mover.max = max;

            // Clouds beside the map that slide in when the camera comes near.
            Transform clouds = Obj("Clouds").transform;
            Add<MapCloudController>(SpriteObject("Left Cloud", clouds, -12, 8).gameObject).leftSideCloud = true;
            Add<MapCloudController>(SpriteObject("Right Cloud", clouds, 12, 28).gameObject);

            GameObject character = Obj("Map Character", null, 4, 2);
            MapCharacterAnimationController roll = Add<MapCharacterAnimationController>(character);
            roll.chr = Obj("Character", character.transform).transform;
            SpriteObject("Character Body", roll.chr);
            roll.rollPosition = Obj("Roll Position", character.transform, 3, 0).transform;

            Button("Back", ui, mapController.BackToMenu);
            BowlCatalogPanel(ui);
            // Passes levels.Count, which is 300 here.
            LevelSelect(ui, levels.Count);
        }

        /// <summary>A level marker named by its number: Button with unlocked look, state group, tap area and label.</summary>
        static GameObject Marker(int level, Transform parent, float x, float y)
        {
            GameObject marker = Obj(level.ToString(), parent, x, y);
            Transform button = Obj("Button", marker.transform).transform;
            GameObject look = Obj("Unlocked Look", button);
            look.SetActive(false);
            Transform stars = Obj("Stars", look.transform).transform;
            // Three stars at x -1, 0 and 1, one unit below the marker, all inactive.
            for (int s = 1; s <= 3; s++) SpriteObject("Star " + s, stars, s - 2, -1).gameObject.SetActive(false);
            Transform state = Obj("State", button).transform;
            SpriteObject("Locked Background", state);
            SpriteObject("Unlocked Background", state).gameObject.SetActive(false);
            SpriteObject("Lock Icon", state);
            GameObject tap = Obj("Tap Area", button);
            // Tagged "Level" with a 2 by 2 box, but inactive, so a new marker offers nothing to
            // hit.
            tap.tag = "Level";
            Add<BoxCollider2D>(tap).size = new Vector2(2, 2);
            tap.SetActive(false);
            GameObject label = Obj("Label", button);
            Add<TextMeshPro>(label).text = level.ToString();
            // The number label also starts inactive, leaving the locked state group as the only
            // visible part.
            label.SetActive(false);
            return marker;
        }

        /// <summary>A part's lock: child 0 the locked view (4 cap and 5 total as TextMeshPro), child 1 the unlocked view.</summary>
        static GameObject PartLock(Transform part, bool open)
        {
            // Placed two units below the part's origin.
            GameObject partLock = Obj("Lock", part, 0, -2);
            GameObject locked = Obj("Locked View", partLock.transform);
            SpriteObject("Locked Island", locked.transform);
            SpriteObject("Lock Icon", locked.transform);
            SpriteObject("Star Icon", locked.transform);
            SpriteObject("Slash", locked.transform);
            // Cap and total come after the four sprites, at child indexes 4 and 5.
            Add<TextMeshPro>(Obj("Cap Text", locked.transform));
            Add<TextMeshPro>(Obj("Total Text", locked.transform));
            GameObject unlocked = Obj("Unlocked View", partLock.transform);
            SpriteObject("Open Gate", unlocked.transform);
            // Exactly one of the two views is active, chosen by open.
            locked.SetActive(!open);
            unlocked.SetActive(open);
            return partLock;
        }

        /// <summary>The "Bowls" button with its guide hand and the sliding catalog of six bowls.</summary>
        static void BowlCatalogPanel(Transform ui)
        {
            // Slides between 0, -2000 and the canvas centre.
            GameObject panel = SlidingPanel("Bowl Catalog", ui, new Vector3(0, -2000, 0), Vector3.zero);
            BowlCatalog catalog = Add<BowlCatalog>(panel);
            catalog.bowlCatalog = panel;
            catalog.objectsInCatalog = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                // Two rows of three: x is -300, 0 or 300, and y is 300 for the first row and -100
                // for the second. For example, i = 4 gives 0, -100.
                GameObject entry = Ui("Bowl " + (i + 1), panel.transform, (i % 3 - 1) * 300, 300 - i / 3 * 400);
                BowlProperties bowl = Add<BowlProperties>(entry);
                // Enum.Parse throws if BowlTypes lacks a name from "Bowl1" to "Bowl6".
                bowl.bowlType = (BowlTypes)System.Enum.Parse(typeof(BowlTypes), "Bowl" + (i + 1));
                // Star thresholds rise by six: 0, 6, 12, 18, 24, 30.
                bowl.requiredStars = i * 6;
                // The unlocked looks (plain, selected) are the bowl's select buttons: hidden while it is locked.
                Transform look = Ui("Look", entry.transform).transform;
                // Both looks call the same Select handler.
                Button("Select " + bowl.bowlType, look, catalog.Select).SetActive(false);
                Button("Selected " + bowl.bowlType, look, catalog.Select).SetActive(false);
                Picture("New", look).gameObject.SetActive(false);
                Transform progress = Ui("Progress", entry.transform).transform;
                Picture("Bar", progress).fillAmount = 0;
                Label("Count", progress);
                catalog.objectsInCatalog[i] = entry;
            }
            Button("Close Bowls", panel.transform, catalog.DisableBowlCatalog);
            GameObject open = Button("Bowls", ui, catalog.EnableBowlCatalog);
            catalog.guideHand = Picture("Guide Hand", open.transform, 40, -40);
            // Zero scale hides the guide hand until scaled up.
            catalog.guideHand.transform.localScale = Vector3.zero;
        }

        /// <summary>The test level buttons: each one's number is its sibling index + 1.</summary>
        static void LevelSelect(Transform ui, int count)
        {
            // Buttons are added in order, so button i takes sibling index i - 1 in this new group.
            Transform group = Ui("Level Select", ui).transform;
            for (int i = 1; i <= count; i++)
            {
                // Created with no handler; the next lines map it to its own TestMainScript's
                // LoadLevel.
                GameObject button = Button("Level Button " + i, group, null);
                Label("Level Label", button.transform);
                TestMainScript script = Add<TestMainScript>(button);
                // Player.Press runs whatever Scenes.buttons holds for the object, so this entry
                // decides what a press does.
                buttons[button] = script.LoadLevel;
            }
        }
    }
}
