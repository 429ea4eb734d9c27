/*
 * Runs a rabbit customisation screen with a name field and per-category outfit options, saving
 * both the attachments and the chosen index of each category to PlayerPrefs. A Select…Slot method
 * must run first: it passes that category's option table to SelectSlot, which stores it in shared
 * fields, reloads the saved index and highlights that category's button. NextAttachment and
 * PrevAttachment then move the index with wraparound, clear every slot the table uses and apply
 * the chosen option through SetAttachment. UpdateRandomName rolls a name and all eight categories,
 * ResetEverything restores defaults, and OnClickLetsGoButton saves the name and loads the next
 * scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RabbitCreationSceneScript : MonoBehaviour
{
    /// <summary>
    /// Holds the player's name: Awake restores it, UpdateRandomName and ClearName overwrite it, and
    /// it is saved under the "Name" key only when leaving the scene.
    /// </summary>
    public InputField RabbitName;
    /// <summary>
    /// Receives every attachment change; when it is unassigned, SetAttachment does nothing, so
    /// neither the rabbit's look nor PlayerPrefs change.
    /// </summary>
    public RabbitScript Rabbit;

    /// <summary>
    /// Cycling buttons for the current category; SelectSlot enables them only when there is
    /// something to cycle through, and UpdateRandomName disables both.
    /// </summary>
    public Button PrevButton;
    public Button NextButton;

    /// <summary>
    /// All buttons that are a child of categories. Will lightup its button color when changing categories
    /// </summary>
    public Button[] CategoryButtons;

    /// <summary>
    /// Built once in Awake from a fixed sample list; UpdateRandomName draws new names from it.
    /// </summary>
    private MarkovNameGenerator _randomNameGenerator;
    /// <summary>
    /// PlayerPrefs key under which the current category's option index is saved on every step;
    /// SelectSlot sets it.
    /// </summary>
    private string _selectedSlotIndexName = string.Empty;
    /// <summary>
    /// When true the index may rest on -1, meaning no option is applied and the category's slots
    /// stay empty; when false the index wraps straight from the last option to the first.
    /// </summary>
    private bool _selectedCanHaveZero;
    /// <summary>
    /// Position in _selectedAttachments of the option currently applied, or -1 for none; this is
    /// the value read from and written back to PlayerPrefs.
    /// </summary>
    private int _selectedSlotIndex = -1;
    /// <summary>
    /// Option table of the current category: each inner list is one option and holds every slot and
    /// attachment pair it sets together. It stays null until a Select…Slot method runs, so
    /// NextAttachment and PrevAttachment need one of those called first.
    /// </summary>
    private List<List<ClothesAttribute>> _selectedAttachments;

    /// <summary>
    /// Restores the saved name, then builds the name generator.
    /// </summary>
    private void Awake()
    {
        // GetString returns an empty string for a missing key, so on a first run, or after an
        // empty name was saved, the input field keeps the text it already had in the scene.
        if (PlayerPrefs.GetString("Name") != string.Empty)
        {
            RabbitName.text = PlayerPrefs.GetString("Name");
        }

        // The sample names and the two numbers are passed straight to the generator; the names it
        // produces depend on how that class uses them.
        _randomNameGenerator =
            new MarkovNameGenerator(
                new List<string>
                        {
                            "Adorable"
                            , "Aiko"
                            , "Alpha"
                            , "Amazing"
                            , "Angel"
                            , "Baboo"
                            , "Bambi"
                            , "Beany"
                            , "Bear"
                            , "Beautiful"
                            , "Blossom"
                            , "Boo"
                            , "Bubbies"
                            , "Bumpa"
                            , "Bunny"
                            , "Buster"
                            , "Button"
                            , "Cakes"
                            , "Candy"
                            , "Captain"
                            , "Champ"
                            , "Charming"
                            , "Chewbacca"
                            , "Chikaku"
                            , "Cinnamon"
                            , "Cookie"
                            , "Cupcake"
                            , "Cuteness"
                            , "Cutie"
                            , "Daisy"
                            , "Darling"
                            , "Dashing"
                            , "Dear"
                            , "Doll"
                            , "Domo"
                            , "Dork"
                            , "Dove"
                            , "Dummy"
                            , "Dumpling"
                            , "Everything"
                            , "Eyecandy"
                            , "Faust"
                            , "Flame"
                            , "Flower"
                            , "Giggles"
                            , "Gigi"
                            , "Golden"
                            , "Goldie"
                            , "Goobers"
                            , "Goofy"
                            , "Gorgeous"
                            , "Handsome"
                            , "Hare"
                            , "Heisenberg"
                            , "Hero"
                            , "Honcho"
                            , "Hoshi"
                            , "Hoshiko"
                            , "Hotness"
                            , "Hottie"
                            , "Hun"
                            , "Hunky"
                            , "Hunny"
                            , "Joy"
                            , "Kahaku"
                            , "Kawaii"
                            , "Kiddo"
                            , "King"
                            , "Kitten"
                            , "Kitty"
                            , "Knockout"
                            , "Lala"
                            , "Lamb"
                            , "Little"
                            , "Lightning"
                            , "Love"
                            , "Lubber"
                            , "Lumlums"
                            , "Mami"
                            , "Mariko"
                            , "Marshmallow"
                            , "Midnight"
                            , "Mooky"
                            , "Muffin"
                            , "Muppet"
                            , "Oki"
                            , "Papi"
                            , "Peach"
                            , "Peanut"
                            , "Peppermint"
                            , "Perfect"
                            , "Pet"
                            , "Petal"
                            , "Pinky"
                            , "Pinup"
                            , "Pooh"
                            , "Pooka"
                            , "Pookie"
                            , "Pooky"
                            , "Poopsie"
                            , "Pudding"
                            , "Punk"
                            , "Puppy"
                            , "Queen"
                            , "Rabbit"
                            , "Romeo"
                            , "Roo"
                            , "Samurai"
                            , "Schmoopy"
                            , "Shorty"
                            , "Slick"
                            , "Smiley"
                            , "Snuggles"
                            , "Spark"
                            , "Sparkles"
                            , "Stardust"
                            , "Sugar"
                            , "Sukoshi"
                            , "Sunny"
                            , "Teardrop"
                            , "Tooku"
                            , "Usagi"
                        }
                    , 3
                    , 4);
    }

    /// <summary>
    /// Gives the rabbit a new random name and a random outfit in every category, and writes each
    /// step to PlayerPrefs as it goes.
    /// </summary>
    public void UpdateRandomName()
    {
        // Captured before the loop so the loop can tell a fresh name from the one already shown.
        string prevText = RabbitName.text;
        // Drawing repeats until the text is non-empty and differs from the previous text, so each
        // click visibly changes the name; the loop ends only once the generator yields such a
        // name.
        while (RabbitName.text == prevText || RabbitName.text == string.Empty)
        {
            // Names are shown lower-cased, and the loop condition compares this lower-cased text
            // with the previous text.
            RabbitName.text = _randomNameGenerator.NextName.ToLower();
        }

        //Gets around Canvas stretching the text on random
        RabbitName.textComponent.resizeTextForBestFit = false;
        RabbitName.textComponent.resizeTextForBestFit = true;

        // Each category is selected through its public method, so the shared fields point at its
        // table and saved index, and is then stepped forward a random number of times. Because
        // stepping starts from the saved position, the result also depends on where the player
        // left that category.
        SelectHatSlot();
        // The int overload of Random.Range excludes the upper bound, so count is 0 to 41 steps,
        // and 0 leaves the category as it was. Since NextAttachment wraps, only the remainder
        // matters: hats have 13 options plus the empty state, a cycle of 14, so 30 steps from -1
        // move 30 mod 14 = 2 places and land on index 1.
        for (int i = 0, count = Random.Range(0, 42); i < count; i++)
        {
            NextAttachment();
        }

        // Cheeks have 3 options and no empty state, a cycle of 3: from a saved index of 0, 7 steps
        // end on 7 mod 3 = 1.
        SelectCheeksSlot();
        for (int i = 0, count = Random.Range(0, 42); i < count; i++)
        {
            NextAttachment();
        }

        // Body options set several slots at once, and each step first empties all of them, so the
        // final option keeps no pants or sleeves from an earlier one.
        SelectBodySlot();
        for (int i = 0, count = Random.Range(0, 42); i < count; i++)
        {
            NextAttachment();
        }

        // Eyes have no empty state, so a saved -1 (for example after ResetEverything) becomes
        // entry 0 on the first step.
        SelectEyesSlot();
        for (int i = 0, count = Random.Range(0, 42); i < count; i++)
        {
            NextAttachment();
        }

        // Misc can be empty, and its options target three different slots; the cycle is 9 states,
        // 8 options plus nothing.
        SelectMiscSlot();
        for (int i = 0, count = Random.Range(0, 42); i < count; i++)
        {
            NextAttachment();
        }

        // Mouth (11 options), ears (7) and legs (8) follow the same pattern, and none of them has
        // an empty state.
        SelectMouthSlot();
        for (int i = 0, count = Random.Range(0, 42); i < count; i++)
        {
            NextAttachment();
        }

        SelectEarsSlot();
        for (int i = 0, count = Random.Range(0, 42); i < count; i++)
        {
            NextAttachment();
        }

        SelectLegsSlot();
        for (int i = 0, count = Random.Range(0, 42); i < count; i++)
        {
            NextAttachment();
        }

        // The last category selected is legs, but no category button stays highlighted, so both
        // cycling buttons are disabled until the player picks a category and SelectSlot enables
        // them again.
        PrevButton.interactable = false;
        NextButton.interactable = false;
        // Every category button turns white, the same state ResetEverything leaves behind.
        ResetCategoryButtons();
    }

    /// <summary>
    /// Empties only the field; the saved "Name" key keeps its value until OnClickLetsGoButton
    /// writes it.
    /// </summary>
    public void ClearName()
    {
        RabbitName.text = string.Empty;
    }

    /// <summary>
    /// Each change has already written its attachments and indices to PlayerPrefs, so only the name
    /// needs saving before "MainScene" is loaded.
    /// </summary>
    public void OnClickLetsGoButton()
    {
        // An empty name is saved as it is; on the next visit Awake ignores it and keeps the
        // scene's default text.
        PlayerPrefs.SetString("Name", RabbitName.text);
        Application.LoadLevel("MainScene");
    }

    /// <summary>
    /// Hat options set one slot each; passing true lets the player step to an empty hat slot
    /// between the last hat and the first.
    /// </summary>
    public void SelectHatSlot()
    {
        // ResetEverything sets this same key to -1, so the two strings must stay equal.
        var slotIndexName = "HatSlotIndex";
        // The table is rebuilt on every call, and the saved index is a position in it, so
        // reordering or inserting entries changes which hat an existing saved index refers to.
        List<List<ClothesAttribute>> attachments = new List<List<ClothesAttribute>>
        {
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "05 Hats/hat (1)", SlotName = "hat", SlotPrefName = "HatSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "05 Hats/hat (2)", SlotName = "hat", SlotPrefName = "HatSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "05 Hats/hat (3)", SlotName = "hat", SlotPrefName = "HatSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "05 Hats/hat (4)", SlotName = "hat", SlotPrefName = "HatSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "05 Hats/hat (5)", SlotName = "hat", SlotPrefName = "HatSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "05 Hats/hat (6)", SlotName = "hat", SlotPrefName = "HatSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "05 Hats/hat (7)", SlotName = "hat", SlotPrefName = "HatSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "05 Hats/hat (8)", SlotName = "hat", SlotPrefName = "HatSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "05 Hats/hat (9)", SlotName = "hat", SlotPrefName = "HatSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "05 Hats/hat (10)", SlotName = "hat", SlotPrefName = "HatSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "05 Hats/hat (11)", SlotName = "hat", SlotPrefName = "HatSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "05 Hats/hat (12)", SlotName = "hat", SlotPrefName = "HatSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "05 Hats/hat (13)", SlotName = "hat", SlotPrefName = "HatSlot"}}
        };

        // "HatButton" must match the GameObject name of one of the CategoryButtons for that button
        // to be highlighted.
        SelectSlot(slotIndexName, attachments, true, "HatButton");
    }

    /// <summary>
    /// Eyes cannot be empty; entry 0 is the same attachment ResetEverything applies.
    /// </summary>
    public void SelectEyesSlot()
    {
        var slotIndexName = "EyesSlotIndex";
        List<List<ClothesAttribute>> attachments = new List<List<ClothesAttribute>>
        {
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "eyes 01", SlotName = "eyes", SlotPrefName = "EyesSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "01 Eyes/eyes (1)", SlotName = "eyes", SlotPrefName = "EyesSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "01 Eyes/eyes (2)", SlotName = "eyes", SlotPrefName = "EyesSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "01 Eyes/eyes (3)", SlotName = "eyes", SlotPrefName = "EyesSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "01 Eyes/eyes (4)", SlotName = "eyes", SlotPrefName = "EyesSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "01 Eyes/eyes (5)", SlotName = "eyes", SlotPrefName = "EyesSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "01 Eyes/eyes (6)", SlotName = "eyes", SlotPrefName = "EyesSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "01 Eyes/eyes (7)", SlotName = "eyes", SlotPrefName = "EyesSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "01 Eyes/eyes (8)", SlotName = "eyes", SlotPrefName = "EyesSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "01 Eyes/eyes (9)", SlotName = "eyes", SlotPrefName = "EyesSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "01 Eyes/eyes (10)", SlotName = "eyes", SlotPrefName = "EyesSlot"}},
        };

        // With false, the index wraps from the last eyes option straight back to entry 0, with no
        // empty step in between.
        SelectSlot(slotIndexName, attachments, false, "EyesButton");
    }

    /// <summary>
    /// Misc options spread over three slots (arm misc, body misc, face misc); the clearing pass in
    /// NextAttachment and PrevAttachment empties all three, whichever option was on before.
    /// </summary>
    public void SelectMiscSlot()
    {
        var slotIndexName = "MiscSlotIndex";
        List<List<ClothesAttribute>> attachments = new List<List<ClothesAttribute>>
        {
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "08 Accessories/_0006_misc", SlotName = "arm misc", SlotPrefName = "ArmMiscSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "08 Accessories/_0023_misc", SlotName = "arm misc", SlotPrefName = "ArmMiscSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "08 Accessories/_0028_misc", SlotName = "arm misc", SlotPrefName = "ArmMiscSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "08 Accessories/_0051_misc", SlotName = "arm misc", SlotPrefName = "ArmMiscSlot"}},

            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "08 Accessories/_0060_misc", SlotName = "body misc", SlotPrefName = "BodyMiscSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "08 Accessories/_0015_misc", SlotName = "face misc", SlotPrefName = "FaceMiscSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "08 Accessories/_0062_misc", SlotName = "body misc", SlotPrefName = "BodyMiscSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "08 Accessories/_0061_misc", SlotName = "arm misc", SlotPrefName = "ArmMiscSlot"}},
        };

        // True adds the empty state, which leaves all three accessory slots cleared.
        SelectSlot(slotIndexName, attachments, true, "MiscButton");
    }

    /// <summary>
    /// Like eyes: no empty state, and entry 0 matches the ResetEverything default.
    /// </summary>
    public void SelectMouthSlot()
    {
        var slotIndexName = "MouthSlotIndex";
        List<List<ClothesAttribute>> attachments = new List<List<ClothesAttribute>>
        {
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "mouth 01", SlotName = "mouth", SlotPrefName = "MouthSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "02 Mouth/mouth (1)", SlotName = "mouth", SlotPrefName = "MouthSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "02 Mouth/mouth (2)", SlotName = "mouth", SlotPrefName = "MouthSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "02 Mouth/mouth (3)", SlotName = "mouth", SlotPrefName = "MouthSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "02 Mouth/mouth (4)", SlotName = "mouth", SlotPrefName = "MouthSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "02 Mouth/mouth (5)", SlotName = "mouth", SlotPrefName = "MouthSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "02 Mouth/mouth (6)", SlotName = "mouth", SlotPrefName = "MouthSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "02 Mouth/mouth (7)", SlotName = "mouth", SlotPrefName = "MouthSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "02 Mouth/mouth (8)", SlotName = "mouth", SlotPrefName = "MouthSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "02 Mouth/mouth (9)", SlotName = "mouth", SlotPrefName = "MouthSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "02 Mouth/mouth (10)", SlotName = "mouth", SlotPrefName = "MouthSlot"}}
        };

        SelectSlot(slotIndexName, attachments, false, "MouthButton");
    }

    /// <summary>
    /// Three options and no empty state, so SelectSlot keeps the cycling buttons enabled (3 &gt;
    /// 1).
    /// </summary>
    public void SelectCheeksSlot()
    {
        var slotIndexName = "CheeksSlotIndex";
        List<List<ClothesAttribute>> attachments = new List<List<ClothesAttribute>>
        {
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "cheeks 01", SlotName = "cheeks", SlotPrefName = "CheeksSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "03 Cheeks/cheeks (1)", SlotName = "cheeks", SlotPrefName = "CheeksSlot"}},
            new List<ClothesAttribute> { new ClothesAttribute {AttachmentName = "03 Cheeks/cheeks (2)", SlotName = "cheeks", SlotPrefName = "CheeksSlot"}},
        };

        SelectSlot(slotIndexName, attachments, false, "CheeksButton");
    }

    /// <summary>
    /// Each body option sets the body slot and both arm slots, and some options also set both pants
    /// slots; options without pants rely on the clearing pass to empty pants l and pants r.
    /// </summary>
    public void SelectBodySlot()
    {
        var slotIndexName = "BodySlotIndex";
        List<List<ClothesAttribute>> attachments = new List<List<ClothesAttribute>>
        {
            new List<ClothesAttribute> 
            {
                // Entry 0 is the plain body with default arms, the same three attachments
                // ResetEverything applies.
                new ClothesAttribute {AttachmentName = "body 01", SlotName = "body", SlotPrefName = "BodySlot"},
                new ClothesAttribute {AttachmentName = "arm l 01", SlotName = "arm l", SlotPrefName = "ArmLSlot"},
                new ClothesAttribute {AttachmentName = "arm r 01", SlotName = "arm r", SlotPrefName = "ArmRSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute { AttachmentName = "06 Clothes/clothes (1)", SlotName = "body", SlotPrefName = "BodySlot"},
                new ClothesAttribute { AttachmentName = "06 Clothes/clothes (1arm)", SlotName = "arm l", SlotPrefName = "ArmLSlot"},
                new ClothesAttribute { AttachmentName = "06 Clothes/clothes (1arm)", SlotName = "arm r", SlotPrefName = "ArmRSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute { AttachmentName = "06 Clothes/clothes (2)", SlotName = "body", SlotPrefName = "BodySlot"},
                new ClothesAttribute { AttachmentName = "06 Clothes/clothes (2arm)", SlotName = "arm l", SlotPrefName = "ArmLSlot"},
                new ClothesAttribute { AttachmentName = "06 Clothes/clothes (2arm)", SlotName = "arm r", SlotPrefName = "ArmRSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute { AttachmentName = "06 Clothes/clothes (3)", SlotName = "body", SlotPrefName = "BodySlot"},
                new ClothesAttribute { AttachmentName = "06 Clothes/clothes (3bottom)", SlotName = "pants l", SlotPrefName = "PantsLSlot"},
                new ClothesAttribute { AttachmentName = "06 Clothes/clothes (3bottom)", SlotName = "pants r", SlotPrefName = "PantsRSlot"},
                new ClothesAttribute {AttachmentName = "arm l 01", SlotName = "arm l", SlotPrefName = "ArmLSlot"},
                new ClothesAttribute {AttachmentName = "arm r 01", SlotName = "arm r", SlotPrefName = "ArmRSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute {AttachmentName = "06 Clothes/clothes (4)", SlotName = "body", SlotPrefName = "BodySlot"},
                new ClothesAttribute {AttachmentName = "06 Clothes/clothes (4arm)", SlotName = "arm l", SlotPrefName = "ArmLSlot"},
                new ClothesAttribute {AttachmentName = "06 Clothes/clothes (4arm)", SlotName = "arm r", SlotPrefName = "ArmRSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute {AttachmentName = "06 Clothes/clothes (5)", SlotName = "body", SlotPrefName = "BodySlot"},
                new ClothesAttribute {AttachmentName = "06 Clothes/clothes (5bottom)", SlotName = "pants l", SlotPrefName = "PantsLSlot"},
                new ClothesAttribute {AttachmentName = "06 Clothes/clothes (5bottom)", SlotName = "pants r", SlotPrefName = "PantsRSlot"},
                new ClothesAttribute {AttachmentName = "06 Clothes/clothes (5arm)", SlotName = "arm l", SlotPrefName = "ArmLSlot"},
                new ClothesAttribute {AttachmentName = "06 Clothes/clothes (5arm)", SlotName = "arm r", SlotPrefName = "ArmRSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute {AttachmentName = "06 Clothes/clothes (6)", SlotName = "body", SlotPrefName = "BodySlot"},
                new ClothesAttribute {AttachmentName = "arm l 01", SlotName = "arm l", SlotPrefName = "ArmLSlot"},
                new ClothesAttribute {AttachmentName = "arm r 01", SlotName = "arm r", SlotPrefName = "ArmRSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute {AttachmentName = "06 Clothes/clothes (7)", SlotName = "body", SlotPrefName = "BodySlot"},
                new ClothesAttribute {AttachmentName = "arm l 01", SlotName = "arm l", SlotPrefName = "ArmLSlot"},
                new ClothesAttribute {AttachmentName = "arm r 01", SlotName = "arm r", SlotPrefName = "ArmRSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute {AttachmentName = "06 Clothes/clothes (8)", SlotName = "body", SlotPrefName = "BodySlot"},
                new ClothesAttribute {AttachmentName = "06 Clothes/clothes (8bottom)", SlotName = "pants l", SlotPrefName = "PantsLSlot"},
                new ClothesAttribute {AttachmentName = "06 Clothes/clothes (8bottom)", SlotName = "pants r", SlotPrefName = "PantsRSlot"},
                new ClothesAttribute {AttachmentName = "arm l 01", SlotName = "arm l", SlotPrefName = "ArmLSlot"},
                new ClothesAttribute { AttachmentName = "arm r 01", SlotName = "arm r", SlotPrefName = "ArmRSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute { AttachmentName = "06 Clothes/clothes (9)", SlotName = "body", SlotPrefName = "BodySlot"},
                new ClothesAttribute { AttachmentName = "06 Clothes/clothes (9bottom)", SlotName = "pants l", SlotPrefName = "PantsLSlot"},
                new ClothesAttribute { AttachmentName = "06 Clothes/clothes (9bottom)", SlotName = "pants r", SlotPrefName = "PantsRSlot"},
                new ClothesAttribute { AttachmentName = "06 Clothes/clothes (9arm)", SlotName = "arm l", SlotPrefName = "ArmLSlot"},
                new ClothesAttribute { AttachmentName = "06 Clothes/clothes (9arm)", SlotName = "arm r", SlotPrefName = "ArmRSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute { AttachmentName = "06 Clothes/clothes (10)", SlotName = "body", SlotPrefName = "BodySlot"},
                new ClothesAttribute { AttachmentName = "arm l 01", SlotName = "arm l", SlotPrefName = "ArmLSlot"},
                new ClothesAttribute { AttachmentName = "arm r 01", SlotName = "arm r", SlotPrefName = "ArmRSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute { AttachmentName = "06 Clothes/clothes (11)", SlotName = "body", SlotPrefName = "BodySlot"},
                new ClothesAttribute { AttachmentName = "arm l 01", SlotName = "arm l", SlotPrefName = "ArmLSlot"},
                new ClothesAttribute { AttachmentName = "arm r 01", SlotName = "arm r", SlotPrefName = "ArmRSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute { AttachmentName = "06 Clothes/clothes (12)", SlotName = "body", SlotPrefName = "BodySlot"},
                new ClothesAttribute { AttachmentName = "arm l 01", SlotName = "arm l", SlotPrefName = "ArmLSlot"},
                new ClothesAttribute { AttachmentName = "arm r 01", SlotName = "arm r", SlotPrefName = "ArmRSlot"}
            }
        };

        // For example, stepping from entry 3 (with pants) to entry 4 (no pants) first nulls every
        // slot named anywhere in this table, including both pants slots, then sets body and arms
        // from entry 4, so the pants end up empty.
        SelectSlot(slotIndexName, attachments, false, "BodyButton");
    }

    /// <summary>
    /// Ear options set the left and right ear together; the later entries use separate left and
    /// right attachment names.
    /// </summary>
    public void SelectEarsSlot()
    {
        // ResetEverything writes the same "EarSlotIndex" and "EarRightSlot" keys, so renaming
        // either one in only one place would make the two parts of the code read and write
        // different keys.
        var slotIndexName = "EarSlotIndex";
        List<List<ClothesAttribute>> attachments = new List<List<ClothesAttribute>>
        {
            new List<ClothesAttribute> 
            {
                // Entry 0 matches the default ears that ResetEverything applies.
                new ClothesAttribute {AttachmentName = "ear l 01", SlotName = "ear l", SlotPrefName = "EarLSlot"},
                new ClothesAttribute {AttachmentName = "ear r 01", SlotName = "ear r", SlotPrefName = "EarRightSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute {AttachmentName = "04 Ears/ear (1)", SlotName = "ear l", SlotPrefName = "EarLSlot"},
                new ClothesAttribute { AttachmentName = "04 Ears/ear (1)", SlotName = "ear r", SlotPrefName = "EarRightSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute { AttachmentName = "04 Ears/ear (2)", SlotName = "ear l", SlotPrefName = "EarLSlot"},
                new ClothesAttribute { AttachmentName = "04 Ears/ear (2)", SlotName = "ear r", SlotPrefName = "EarRightSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute { AttachmentName = "04 Ears/ear (4)", SlotName = "ear l", SlotPrefName = "EarLSlot"},
                new ClothesAttribute { AttachmentName = "04 Ears/ear (4)", SlotName = "ear r", SlotPrefName = "EarRightSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute { AttachmentName = "04 Ears/ear (5left)", SlotName = "ear l", SlotPrefName = "EarLSlot"},
                new ClothesAttribute { AttachmentName = "04 Ears/ear (5right)", SlotName = "ear r", SlotPrefName = "EarRightSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute { AttachmentName = "04 Ears/ear (6left)", SlotName = "ear l", SlotPrefName = "EarLSlot"},
                new ClothesAttribute { AttachmentName = "04 Ears/ear (6right)", SlotName = "ear r", SlotPrefName = "EarRightSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute { AttachmentName = "04 Ears/ear (7left)", SlotName = "ear l", SlotPrefName = "EarLSlot" },
                new ClothesAttribute { AttachmentName = "04 Ears/ear (7right)", SlotName = "ear r", SlotPrefName = "EarRightSlot"}
            }
        };

        // Seven options without an empty state: Prev from entry 0 wraps to entry 6.
        SelectSlot(slotIndexName, attachments, false, "EarsButton");
    }

    /// <summary>
    /// Each legs option sets both leg slots; in the last entry the right leg has its own attachment
    /// name.
    /// </summary>
    public void SelectLegsSlot()
    {
        var slotIndexName = "LegSlotIndex";
        List<List<ClothesAttribute>> attachments = new List<List<ClothesAttribute>>
        {
            new List<ClothesAttribute> 
            {
                // Entry 0 uses attachment names equal to the slot names, matching the
                // ResetEverything defaults.
                new ClothesAttribute { AttachmentName = "leg l", SlotName = "leg l", SlotPrefName = "LegLSlot"},
                new ClothesAttribute { AttachmentName = "leg r", SlotName = "leg r", SlotPrefName = "LegRSlot"}
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute { AttachmentName = "07 Shoes/shoes (1)", SlotName = "leg l", SlotPrefName = "LegLSlot"},
                new ClothesAttribute { AttachmentName = "07 Shoes/shoes (1)", SlotName = "leg r", SlotPrefName = "LegRSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute {AttachmentName = "07 Shoes/shoes (2)", SlotName = "leg l", SlotPrefName = "LegLSlot"},
                new ClothesAttribute {AttachmentName = "07 Shoes/shoes (2)", SlotName = "leg r", SlotPrefName = "LegRSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute {AttachmentName = "07 Shoes/shoes (3)", SlotName = "leg l", SlotPrefName = "LegLSlot"},
                new ClothesAttribute {AttachmentName = "07 Shoes/shoes (3)", SlotName = "leg r", SlotPrefName = "LegRSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute {AttachmentName = "07 Shoes/shoes (4)", SlotName = "leg l", SlotPrefName = "LegLSlot"},
                new ClothesAttribute {AttachmentName = "07 Shoes/shoes (4)", SlotName = "leg r", SlotPrefName = "LegRSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute {AttachmentName = "07 Shoes/shoes (5)", SlotName = "leg l", SlotPrefName = "LegLSlot"},
                new ClothesAttribute {AttachmentName = "07 Shoes/shoes (5)", SlotName = "leg r", SlotPrefName = "LegRSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute { AttachmentName = "07 Shoes/shoes (6)", SlotName = "leg l", SlotPrefName = "LegLSlot"},
                new ClothesAttribute { AttachmentName = "07 Shoes/shoes (6)", SlotName = "leg r", SlotPrefName = "LegRSlot"},
            },
            new List<ClothesAttribute> 
            {
                new ClothesAttribute { AttachmentName = "07 Shoes/shoes (7)", SlotName = "leg l", SlotPrefName = "LegLSlot"},
                new ClothesAttribute { AttachmentName = "07 Shoes/shoes (7)2", SlotName = "leg r", SlotPrefName = "LegRSlot"}
            }
        };

        SelectSlot(slotIndexName, attachments, false, "LegsButton");
    }

    /// <summary>
    /// Selects a new slot
    /// </summary>
    /// <param name="slotIndexName">Alias for the saved PrefSlotIndex and used to find the attachments to the currently selected slot</param>
    /// <param name="attachments">A list of lists of attachments</param>
    /// <param name="canHaveZero">Can the user set the attachments to nothing</param>
    /// <param name="categoryButton">The selected slot - will light up the real Color</param>
    private void SelectSlot(string slotIndexName, List<List<ClothesAttribute>> attachments, bool canHaveZero, string categoryButton = null)
    {
        // These three fields make this category the current one; NextAttachment and PrevAttachment
        // read them together, so they are always assigned as a set.
        _selectedSlotIndexName = slotIndexName;
        _selectedCanHaveZero = canHaveZero;
        _selectedAttachments = attachments;

        // Cycling needs at least two states. With an empty state, one option already gives two
        // (the option and nothing); without it, at least two options are needed, so a one-option
        // table with no empty state would leave both buttons disabled.
        PrevButton.interactable = _selectedCanHaveZero ? _selectedAttachments.Count > 0 : _selectedAttachments.Count > 1;
        NextButton.interactable = _selectedCanHaveZero ? _selectedAttachments.Count > 0 : _selectedAttachments.Count > 1;

        // A missing key, meaning this category has never been stepped, starts at -1, so the first
        // Next lands on entry 0 and the first Prev on the last entry.
        if (PlayerPrefs.HasKey(slotIndexName))
        {
            // The stored index is taken as it is; the skeleton is not touched here, so the look
            // changes only on the next step.
            _selectedSlotIndex = PlayerPrefs.GetInt(slotIndexName);
        }
        else
        {
            _selectedSlotIndex = -1;
        }

        // ToList copies the array so List.ForEach can be used. Each button is compared by
        // GameObject name with categoryButton, so a null or unmatched name leaves every button in
        // the inactive tint.
        CategoryButtons.ToList().ForEach(t =>
        {
            // colors returns a ColorBlock struct by value, so the copy is edited and then assigned
            // back; editing the copy alone would not change the button.
            var buttonColor = t.colors;
            // A pale blue at about 78% alpha (170, 200, 255 and 200 out of 255) marks the
            // categories that are not selected.
            var inactiveButtonColor = new Color(170/255f, 200/255f, 1, 200/255f);
            buttonColor.normalColor = t.name == categoryButton ? Color.white : inactiveButtonColor;
            t.colors = buttonColor;
        });
    }

    /// <summary>
    /// Moves to the next option of the current category, applies it and saves the new index.
    /// </summary>
    public void NextAttachment()
    {
        _selectedSlotIndex++;
        // Without an empty state the index wraps to 0 once it passes the last option: with 11 eyes
        // options, 10 becomes 11, which equals Count, so it resets to 0.
        if (!_selectedCanHaveZero && _selectedSlotIndex == _selectedAttachments.Count)
        {
            _selectedSlotIndex = 0;
        }

        // With an empty state, stepping past the last option gives -1, so nothing is applied: for
        // hats, 12 becomes 13, which is at least 13, so -1, and the next step reaches 0. Any index
        // still at or beyond Count after the first check also ends as -1 here.
        if (_selectedSlotIndex >= _selectedAttachments.Count)
        {
            _selectedSlotIndex = -1;
        }

        //A way to clear all permutations from past attachments (eg reseting eyes from glasses to nothing)
        _selectedAttachments.ForEach(a => a.ForEach(t => SetAttachment(t.SlotName, null, t.SlotPrefName)));
        // Each emptying also writes its pref key, so PlayerPrefs follows the skeleton slot by
        // slot.
        if (_selectedSlotIndex != -1)
        {
            // Every pair in the chosen option is applied in turn, for example a body option's
            // body, arm and pants attachments.
            _selectedAttachments[_selectedSlotIndex].ForEach(t => SetAttachment(t.SlotName, t.AttachmentName, t.SlotPrefName));
        }

        // The index is saved on every step, so returning to this category, or to the scene,
        // resumes from the same option.
        PlayerPrefs.SetInt(_selectedSlotIndexName, _selectedSlotIndex);
    }

    /// <summary>
    /// Works like NextAttachment in reverse, with the same clearing, applying and saving.
    /// </summary>
    public void PrevAttachment()
    {
        _selectedSlotIndex--;
        // Without an empty state, stepping below 0 wraps to the last entry: for cheeks, 0 becomes
        // -1 and is replaced by 2.
        if (!_selectedCanHaveZero && _selectedSlotIndex == -1)
        {
            _selectedSlotIndex = _selectedAttachments.Count - 1;
        }

        // With an empty state, 0 steps to -1 and stays there as "nothing"; one more step gives -2,
        // which wraps to the last entry, for hats 12. This also catches the -2 reached when a
        // category without an empty state steps back from a saved -1.
        if (_selectedSlotIndex < -1)
        {
            _selectedSlotIndex = _selectedAttachments.Count - 1;
        }

        //A way to clear all permutations from past attachments (eg reseting eyes from glasses to nothing)
        _selectedAttachments.ForEach(a => a.ForEach(t => SetAttachment(t.SlotName, null, t.SlotPrefName)));
        if (_selectedSlotIndex != -1)
        {
            _selectedAttachments[_selectedSlotIndex].ForEach(t => SetAttachment(t.SlotName, t.AttachmentName, t.SlotPrefName));
        }

        PlayerPrefs.SetInt(_selectedSlotIndexName, _selectedSlotIndex);
    }

    /// <summary>
    /// Applies one attachment to the rabbit's skeleton and saves the same string in PlayerPrefs
    /// under slotPrefName; the clearing passes and ResetEverything pass null as the attachment for
    /// slots that should be empty.
    /// </summary>
    private void SetAttachment(string slot, string attachment, string slotPrefName)
    {
        // With no rabbit assigned, both the skeleton change and the pref write are skipped, so the
        // saved outfit stays as it was.
        if (Rabbit != null)
        {
            Rabbit.SkeletonAnim.skeleton.SetAttachment(slot, attachment);
            PlayerPrefs.SetString(slotPrefName, attachment);
        }
    }

    /// <summary>
    /// Puts every slot back to its default attachment or empties it, saves those values, sets every
    /// category index to -1, empties the name field and removes the category highlight.
    /// </summary>
    public void ResetEverything()
    {
        // Hat, the three misc slots and both pants slots are emptied; every other slot gets the
        // same attachment as entry 0 of its category table.
        SetAttachment("hat", null, "HatSlot");
        SetAttachment("eyes", "eyes 01", "EyesSlot");
        SetAttachment("arm misc", null, "ArmMiscSlot");
        SetAttachment("mouth", "mouth 01", "MouthSlot");
        SetAttachment("cheeks", "cheeks 01", "CheeksSlot");
        SetAttachment("body", "body 01", "BodySlot");
        SetAttachment("ear l", "ear l 01", "EarLSlot");
        SetAttachment("ear r", "ear r 01", "EarRightSlot");
        SetAttachment("body misc", null, "BodyMiscSlot");
        SetAttachment("face misc", null, "FaceMiscSlot");
        SetAttachment("pants l", null, "PantsLSlot");
        SetAttachment("pants r", null, "PantsRSlot");
        SetAttachment("leg l", "leg l", "LegLSlot");
        SetAttachment("leg r", "leg r", "LegRSlot");
        SetAttachment("arm l", "arm l 01", "ArmLSlot");
        SetAttachment("arm r", "arm r 01", "ArmRSlot");
        // A saved -1 means no choice: categories without an empty state go to entry 0 on the next
        // Next and to their last entry on Prev, and hat and misc start empty.
        PlayerPrefs.SetInt("HatSlotIndex", -1);
        PlayerPrefs.SetInt("EyesSlotIndex", -1);
        PlayerPrefs.SetInt("MouthSlotIndex", -1);
        PlayerPrefs.SetInt("CheeksSlotIndex", -1);
        PlayerPrefs.SetInt("BodySlotIndex", -1);
        PlayerPrefs.SetInt("EarSlotIndex", -1);
        PlayerPrefs.SetInt("MiscSlotIndex", -1);
        PlayerPrefs.SetInt("LegSlotIndex", -1);
        // Only the field is emptied; the saved "Name" key is left unchanged.
        ClearName();
        // All category buttons turn white, the same state UpdateRandomName ends in.
        ResetCategoryButtons();
    }

    /// <summary>
    /// As people can still change slotIndexes while skipping categories, this is to unselect the Button Category that it is currently on
    /// </summary>
    private void ResetCategoryButtons()
    {
        // Used after a random roll or a reset, when no category is current; unlike SelectSlot, it
        // paints every button white instead of one white and the rest tinted.
        CategoryButtons.ToList().ForEach(t =>
        {
            // The same copy, edit and assign-back of the ColorBlock struct as in SelectSlot.
            var buttonColor = t.colors;
            buttonColor.normalColor = Color.white;
            t.colors = buttonColor;
        });
    }
}
