/// <summary>
/// Holds the player-facing text for several kinds of game objects in static string arrays, and
/// returns an entry by casting the object's ID enum to an int and indexing the matching array. Each
/// category (resources, tools, weapons, armor, technologies, special items, planets) has its own
/// array and its own GetDescription overload, and technologies have a second array that
/// GetUsefulDescription reads. Nothing is computed or cached. The position of a string in its array
/// is the whole mapping, so the order of entries has to follow the order of the enum values. Armor
/// and Weapon read from it inside their constructors.
/// </summary>
public class DescriptionSource
{
    #region Variables

    /// <summary>
    /// Indexed by (int)ResourceID through the first GetDescription overload, so entry n belongs to
    /// the resource whose enum value is n. Inserting or removing a string shifts every later
    /// description onto a different resource. The array holds 29 entries, the last one empty, and a
    /// ResourceID cast to an index of 29 or more throws IndexOutOfRangeException.
    /// </summary>
    private static string[] m_resourceDescriptions = 
    {
        "Bread and butter of space travel. Found in most locations.",
        "Remains of a supernova. Romantic and highly explosive. Found in Vale, Inner Aeri, World's End.",
        "Mysterious blue gemstone with the potential to warp space and time. Unknown source.",
        "Guts and.. oh my.. ewww.. this is edible? Found in S Domain. Dropped by JELLY enemies.",
        "Poorly valued currency. Found in Mystrile, Cemetery, RA Comet. Dropped by MUSHMALLOW enemies, etc.",
        "Not the shape you'd normally expect. Found in Cedar, Canopy.",
        "It’s tall and sturdy.. but it’s grass. It’s the premier garment fiber.. but it’s grass. Found in Pavilion.",
        "Malleable sheet metal. No, not that kind of metal. Found in Tinto, RA Comet, Garden.",
        "Raw crystalline fragments of hopes and dreams. Found in Inner Aeri, Garden. Dropped by EGG enemies.",
        "Made of 420 little cells. No approved therapeutic claims. Found in Canopy. Dropped by SHROOM enemies.",
        "Also known as tiny. Discards from establishment projects. Found in Tinto, World's End.",
        "Dung from a dragon; a presumably extinct, mythical beast of old. Unknown source.",
        "The undisputed king of adaptability. Found in Mystrile, RA Comet, Obsidian.",
        "Dyed a deep ebony from all the nutrients and filth it contains. Please don’t eat it. Found in Forsaken.",
        "Adapts a suspended semi-solid state. Just use a net and keep it in a bottle. Found in Shrine, Eden.",
        "Pure magma, crystalized and cooled. Difficult to handle. Found in Obsidian, Capricorn.",
        "Turns into a precious commodity after undergoing purification. Found in Alistia.",
        "Frozen unstable gas. Supposedly never melts (It does). Found in Towering. Dropped by ICE enemies.",
        "Here we have worms, flies, slugs, roa- should I continue? Found in S Domain.",
        "Standard-issue gears and cogs made for civilian machinery. Found in RA Comet.",
        "Issued by the now-defunct Treasury. Its value increases with time. Unknown sources.",
        "Seemingly sentient dust particles. Said to possess perception-altering properties. Found in Eden.",
        "Mineral-laden, high-precision compound. Not the kind you wish upon. Found in Forsaken, World's End.",
        "Resilient and flexible, it bends to the elements but never breaks. Found in Canopy, Eden.",
        "Unimaginable power in one compact cell. Wars have been fought for its acquisition. Unknown sources.",
        "King of the space fish. Lives in cold water. Found in Foamy Ice. Dropped by ICE enemies.",
        "Does not scratch or hiss. Spawns in temperate regions. Found in S Domain.",
        "Try not to piss it off. Thrives in arid climes. Found in Outer Aeri.",
        ""
    };
    
    /// <summary>
    /// Read only by GetDescription(ToolID), with the same positional rule: the first string answers
    /// ToolID value 0, the second value 1, and so on through the 13 entries. The trailing comma
    /// after the last string is legal in a C# array initializer and adds no empty element.
    /// </summary>
    private static string[] m_toolDescriptions = 
    {
        "Also called a fire rod. Illuminates most dark places.",
        "Surprisingly easy to use and manufacture. Multi-purpose explosive.",
        "Made from the finest fibers. Standard survival implement and bracing aid.",
        "If nautical nonsense is something you wish... Allows underwater exploration.",
        "A brilliant flame sealed in glass burning for an eternity. Light when torches are unusable.",
        "Disables security mechanisms with a 99% success rate when you jam it in the keyhole.",
        "Keep attached, highly... floaty material. Allows basic vertical liftoff.",
        "A fishing rod; peace of the world, serenity, and all that. Tool for gathering.",
        "This is the drill that will pierce the bedrock! Tool for gathering.",
        "Apply directly on burnt area. Facilitates a contained, rapid temperature drop.",
        "The shadows betray you. Keeps out the harmful elements of the atmosphere.",
        "The north always remembers. Keeps you from getting lost.",
        "BARREL! Extremely powerful explosive with an extremely short fuse; handle with care.",
    };

    /// <summary>
    /// Weapon descriptions, 9 entries, looked up by (int)WeaponID. Weapon._SetIcon reads this array
    /// while a weapon is being built, so a WeaponID with no matching entry makes the Weapon
    /// constructor throw rather than yield an item without a description. Nothing in this class
    /// parses the text; the bonuses a Weapon reports come from its constructor arguments.
    /// </summary>
    private static string[] m_weaponDescriptions = 
    {
        "100% wheat.",
        "Not an accurate name. Increases ABILITY by 10%. Strong against MYTH-type creatures.",
        "Is stone edible? Is salty.",
        "What saucery is this?! Strong against KEBAB-type creatures.",
        "For those gaps you couldn’t normally reach. Weak, but slows the Combat Gauge down considerably.",
        "Now up to its 4th iteration! Strong against JELLY-type creatures. Raises STAMINA by 20%.",
        "The fuel is fighting spirit! Difficult to use. Fire-elemental. Raises ABILITY by 20%.",
        "Has complicated circular symbols drawn on the inseam. Ice-elemental.",
        "Exudes authority. Increases KNOWLEDGE by 50%, but decreases ABILITY by 20%.",
    };
    
    /// <summary>
    /// Armor descriptions, 9 entries, indexed by (int)ArmorID and read from Armor._SetIcon during
    /// construction. As with weapons, a value outside 0 to 8 makes building that Armor throw.
    /// Percentages mentioned in these strings are not linked to the STAMINA_BONUS or
    /// KNOWLEDGE_BONUS values the Armor carries.
    /// </summary>
    private static string[] m_armorDescriptions = 
    {
        "Unremarkable. Makes you slightly more capable of taking hits.",
        "Smooshy, soft, and cushy. Gives a higher chance of dodging attacks.",
        "Supposedly nets you more gold coins, but no one has ever really proven the claim.",
        "In the vast forest of- wait, wrong game. Resists Poison attacks. Increases STAMINA by 10%.",
        "Does not come with the hat. Resists Fire attacks.",
        "Smells like... fish. Resists Ice attacks.",
        "Perfect for a windy evening stroll. Gives a higher chance of dodging attacks.",
        "Embodies the memories of the forgotten. Resists Normal attacks.",
        "Bling bling. Increases KNOWLEDGE by 50%, but decreases STAMINA by 20%.",
    };
    
    /// <summary>
    /// Second technology table, 34 entries, returned by GetUsefulDescription and keyed by the same
    /// TechID as m_techDescriptions. It states what a technology unlocks or changes, while
    /// m_techDescriptions carries its flavour text. Both arrays must therefore keep the same length
    /// and order: entry 5 here and entry 5 there describe the same TechID. Several entries repeat
    /// word for word, which causes no clash because lookup is by position, never by content.
    /// </summary>
    private static string[] m_usefulTechDescriptions = 
    {
        "Allows manufacture of the tool Stardust Bomb.",
        "Enables travel to the next galaxy, Andromedur.",
        "Allows manufacture of the tool Rope.",
        "Allows manufacture of the tool Bubble Glass.",
        "Increases Ship's crew capacity by 1.",
        "Allows manufacture of the weapon Bronze Spork.",
        "Allows manufacture of the tool Balloon.",
        "Creates the item, Salt Crystals. All heroes STA increase by 5%.",
        "Creates the item, Bacterial Urn. All heroes STA increase by 5%.",
        "Allows manufacture of the tool Portable Drill.",
        "Creates the legendary item, Frigid Chest, for the Tech ending.",
        "Increases Ship's crew capacity by 1.",
        "Allows manufacture of the tool Lockpick.",
        "Allows manufacture of the fiery weapon The Caramelizer.",
        "Allows manufacture of the tools Beam Lantern and Explosive Cask.",
        "Allows manufacture of the weapons Smash Mallet and Frying Pan.",
        "Allows manufacture of the icy weapon Oven Mitts.",
        "Allows manufacture of the tool Coolant.",
        "Allows manufacture of the tool Compass.",
        "Allows manufacture of the tool Mist Breather.",
        "Allows manufacture of the tool Fishing Pole.",
        "Allows manufacture of the anti-poison armor Rotproof Board.",
        "Allows manufacture of the anti-ice armor Fishy Pot Lid.",
        "Allows manufacture of the anti-fire armor Tin Foil Set.",
        "Allows manufacture of the armor Poncho.",
        "Increases Ship's crew capacity by 1.",
        "Allows manufacture of golden equipment.",
        "All heroes ABL increase by 10%.",
        "All heroes STA and KNW increase by 5%.",
        "Increases resources gathered by 20%.",
        "Increases resources gathered by 20%.",
        "Increases resources gathered by 20%. All heroes ABL increase by 5%.",
        "Welcome",
        "Allows manufacture of the tool Torch."
    };
    
    /// <summary>
    /// Flavour text per technology, 34 entries, returned by GetDescription(TechID). Its count
    /// matches m_usefulTechDescriptions, so any TechID that works for one lookup works for the
    /// other. Adding a technology means adding a string to both arrays at the same position.
    /// </summary>
    private static string[] m_techDescriptions = 
    {
        "Babby’s first research book.",
        "Minimal capacity. Good thing only the simpler components are busted; the rest is practically a black box.",
        "First you twist, then you turn, and you twirl it all around.",
        "The first of a series of shorts penned by an unnamed explorer. Found in Ire Rock.",
        "Lodgings for your crew. Simple wooden cabin. You can rest easy, but you’re still hungry..",
        "A book on utensils with a bronze compound base.",
        "Well-kept manual. You can feel the author’s passion emanating from every page.",
        "Barely legible. Looks as if written in alien script at first glance.",
        "Scrawled haphazardly. Always check the back of your handouts.",
        "A book on spiral energy, and an explicit warning against trying to reverse said energy.",
        "Forbidden technology. It is said to be “a means of tampering with the natural cycle of life”.",
        "Lodgings for your crew. The design looks awfully like a casket. Kinda unsettling.",
        "A shoddily assembled prototype, but the principles are sound. Clan secret of the Mushmallow.",
        "The art of weaving fire as fluid, into roaring waterfalls or steady streams. Clan secret of the Chili.",
        "A handwritten copy. The location of the original manuscript are unknown. Clan secret of the Taco.",
        "These techniques have been passed down the Strong Arm line for generations.",
        "Chapter 1: The Fists of Winter and the Fiery Knight",
        "Chapter 2: The Veil of Snow and Queen Crimson",
        "The second entry. Strange how it looks worse for wear than the first page. Found in the depths of Canopy.",
        "The third entry. The writing is all jumbled, as if testing its discoverer. Found in a cave in Tundra.",
        "Just swing the remote and press A to reel it in.",
        "A piece of wood from the Tree of Death. Shouldn’t it have been the Tree of Life if it doesn’t die?",
        "“Poor title, great ideas. Genius. 11/10” - Eye Gee Ent",
        "There’s also a list of all known galactic burn centers if it’s too much for a compress.",
        "“Be a trendsetter. Wear it proud. Ignore the haters. Carpe diem.” - SJW Corporation",
        "Lodgings for your crew. A cast iron dome with plumbing and air-conditioning. Comfy.",
        "Shining, shimmering, splendid. A showcase of trinkets; useless, but undeniably pleasant to the eyes.",
        "Remains of ancient technology. All parts are intact. Becomes increasingly complicated the more you look at it.",
        "Medical arts. A comprehensive parchment collection on alchemy, herbology, and pharmacology.",
        "So you take this fish with that other fish, and voila! Your resource yield increases! ... Wait, what?",
        "A collection of mini-tools made for a self-sufficient life on the road.",
        "A book that does not betray its namesake. Features a vast collection of tool improvement techniques.",
        "The classic workshop setup. Also known as an atelier.",
        "Me no fire. Very cave. Wow, what is this enveloping warmth? Another of nature’s unending wonders.",
    };
   
    /// <summary>
    /// Descriptions of special items, 23 entries, indexed by (int)SpecialID through their own
    /// overload. Entry order alone ties a text to an item, so a new SpecialID value placed between
    /// existing ones needs its string placed at the same position here.
    /// </summary>
    private static string[] m_specialDescriptions = 
    {
        "A different kind of dog.",
        "Illustrates a collection of vacuum pockets.",
        "Illustrates a complex circuit assembly.",
        "Illustrates an extensible, corrosion-resistant alloy blanket.",
        "Illustrates a silent, pulsating core.",
        "The fruits of a few hundred tonnes of salt water and a rigorous refining process.",
        "Conducive to microbiological development and preservation.",
        "The first step to immortality. Frowned upon as unethical, but not illegal.",
        "Warm to the touch.",
        "Cold to the touch.",
        "Materialized inspiration. Glows with a deep jade color.",
        "Materialized forbearance. A somber, aquamarine, refractive surface.",
        "Materialized freedom. Reminiscent of a fresh breeze.",
        "Materialized curiosity. Gleams with a gloomy golden hue.",
        "Hardly useless, and uselessly hard. Spare part for science vessels.",
        "A symbol of trust. Doubles $ gain. But what’s a $?",
        "A symbol of trust. Whistles when the wind blows.",
        "A symbol of trust. Praise the sun.",
        "Plump catfish simmered in broth. Smells delicious. Mmm...",
        "One of a stash of handles recently found in the depths of Mystrile; each one sports its own unique pattern.",
        "An anomalous fiber. Offshoot of the space cotton plants at Pavilion.",
        "A delectable stalactite formed in the blizzard caverns of Towering.",
        "Still smells delicious...",
    };

    /// <summary>
    /// Planet descriptions, 51 entries, the largest table, indexed by (int)PlanetID. The first
    /// entry sits at index 0 and so answers PlanetID value 0. Reordering the enum without
    /// reordering this array would show one planet's text for another, since nothing checks that
    /// the two match.
    /// </summary>
    private static string[] m_planetDescriptions = 
    {
        "Home Base Ship.",
        "Home of an excessively consumptive civilization. Its inhabitants have since gone extinct due to their oxygen-dependent physiques.",
        "The dusty, red planet of Smores acquires its color from the high amount of Stardust peppering its surface.",
        "The gemstone planet. Glows a royal blue due to its vast deposit of Azurite.",
        "The entire planet is basically a sparse assortment of grasslands, shrubbery, and jelly nests.",
        "An outpost planet of sorts, commissioned by the Guild. The scout seems to have forgotten his job, however...",
        "Means “field green” in a forgotten tongue; that’s pretty much the only way to describe the otherwise featureless planet.",
        "The first of three planets under the Tacoalition. It is the primary gateway through which outsiders conduct transactions with the Taco clan.",
        "A mere set of crumbling pillars now support what was once the site of a fortress, nothing more than aged ruins in the present.",
        "An often unvisited forest planet that lies in the Nature’s Expanse. Strangely shaped trees grow throughout its woodlands.",
        "Features one of the largest specimens of idle mushrooms in the Universe. ",
        "Beware the huge lake at the center; it is deeper than it seems. Habitat of a fish-like creature that isn’t really a fish.",
        "The only planet where space cotton grows. Researchers and farmers alike have tried to grow the crop elsewhere, but to no avail.",
        "An extension of Minato and Tinto, the entirety of Wharf serves as a giant warehouse for the Tacoalition. Prone to theft and other attacks.",
        "Home planet of the mushmallow. Baby mushmallows pop out of the squishy ground from time to time, and live on their own from then on.",
        "The second of three planets under the Tacoalition. It is the center of the galaxy’s mining operations.",
        "A network of caverns outlines the planet structure, each trip through their winding passageways an exciting adventure.",
        "The inner half of the Desert Expanse. The soil composition makes it glitter, visible from space.",
        "The third of three planets under the Tacoalition. It is the manufacturer’s hub, home to the more affluent members of the coalition.",
        "A planet of mining tunnels that run deep underground. It is now abandoned due to the shaky foundation caused by insufficient planning.",
        "The Swamp Domain is the territory of King Flad and the entrance to the Miry Expanse.",
        "The only dry planet of the Miry Expanse, an environmental contrast lending to a more diverse wildlife.",
        "The humidity and swampiness of this planet reach several levels higher than the rest of Andromedur.",
        "A thick venomous mist hangs over the planet, causing untold mutations to unfortunate creatures that happen to inhale it.",
        "A planet that serves as burial and memorial for the expired. An odd Banana serves as gravekeeper for reasons unknown.",
        "A perpetually dark planet. Torches are regularly lit along its main pathway in the belief that souls take this path into the afterlife.",
        "New Xanadu, planet of the shamans and nature spirit mediums.",
        "The former locus of Xanadu; it has been consumed by plague and decay, forcing the former dwellers to escape and start anew.",
        "A planet that serves as an altar for various nondescript deities.",
        "The outer half of the Desert Expanse. A strong citrine aroma wafts off of the planet. This scent can be smelled from nearby locations.",
        "An inactive spaceport situated at the fringe of the Desert Expanse. Legends speak of time frozen for a town outside its walls.",
        "The standard Space Vessel of Don Chili’s Pirates. Lightly armed and fuel-inefficient. Runs on a Magmite-core engine.",
        "A Restricted Area under the control of Scientia. A wide array of junk parts dot its ashen landscape.",
        "Also known as the Highway Village, it serves as a major thoroughfare running through multiple common trading routes.",
        "The Capital City. It is the center of trade, and a popular destination for those seeking fame and fortune.",
        "Blessed winds flow throughout the planet. The Guild has attempted to expand onto the planet, but have been met with diplomatic opposition.",
        "The border between the Capital Region and the Wintry Expanse. The sylvan blend of green and white is a sight to behold.",
        "The pristine water planet of Alistia is among the most highly regarded spectacles of the known Universe.",
        "Many believe that something lies beyond this planet and its famous Grand Enclosure, but these speculations have yet to be proven.",
        "Unmarked in any standard space chart. It is said to be home to whimsical faeries that play tricks on unsuspecting visitors.",
        "A landscape filled with oil drills as far as the eyes can see, this planet is essentially exploited as an extension of Hamlin.",
        "Known far and wide as the seat of industry, this planet boasts the Universe’s largest Magmite processing plant.",
        "The feature planet of the Volcanic Expanse. The textbook definition of a fire planet, volcanoes and geysers can be found at every turn.",
        "Under Don Chili’s Pirates. The grand castle is an architectural wonder of layers after layers of carved stone and Magmite.",
        "No record of this space vessel exists in any galactic logs. Rumors speak of treasure guarded by a powerful being aboard this enigma.",
        "One of the original Restricted Areas. It is the crash site of an ancient spacecraft that now serves as the HQ of Scientia in Andromedur.",
        "Officially known as the Garden of the Gods; the planet looks as if the heavens have discarded all forms of bygone technology upon it.",
        "Locating this planet is believed to be nigh on impossible due its irregular movement patterns and mist-impaired visibility.",
        "A cold wasteland, not unlike most of the Wintry Expanse. Home to a fat, flightless, fish-eating, shore-dwelling avian.",
        "Home of the Cake, the Ice Cream, and the Popsicle clans. The planet may be cold, but the warmth of its inhabitants are second to none.",
        "The northernmost reach of Andromedur. It is characterized by freezing winds and a lone peak rising above the snowfield.",
    };
    
    #endregion

    #region Functions

    /// <summary>
    /// Every overload follows one pattern: cast the enum to its underlying int and index the array
    /// with it, with no bounds check. A negative value, or one at or past the array length, raises
    /// IndexOutOfRangeException. C# overload resolution picks the array from the static type of the
    /// argument, so passing a ResourceID reads resources even when the numeric value would also fit
    /// another table.
    /// </summary>
    public static string GetDescription(ResourceID id)
    {
        // Example: a ResourceID whose value is 2 returns the third string in
        // m_resourceDescriptions.
        return m_resourceDescriptions[(int)id];
    }
    
    /// <summary>
    /// Returns the tool text at (int)id; with 13 entries, valid values run from 0 to 12.
    /// </summary>
    public static string GetDescription(ToolID id)
    {
        return m_toolDescriptions[(int)id];
    }
    
    /// <summary>
    /// Called from Weapon._SetIcon with the weapon's own id, and the result becomes that weapon's
    /// m_description.
    /// </summary>
    public static string GetDescription(WeaponID id)
    {
        return m_weaponDescriptions[(int)id];
    }
    
    /// <summary>
    /// Called from Armor._SetIcon; the string is read once and stored as the armor's m_description
    /// when the Armor is constructed.
    /// </summary>
    public static string GetDescription(ArmorID id)
    {
        return m_armorDescriptions[(int)id];
    }

    /// <summary>
    /// Returns the flavour text; for the unlock effects of the same technology, call
    /// GetUsefulDescription with the same id.
    /// </summary>
    public static string GetDescription(TechID id)
    {
        return m_techDescriptions[(int)id];
    }

    /// <summary>
    /// Uses the same index as GetDescription(TechID) but a different array. It needs a distinct
    /// name because a second GetDescription(TechID) would have the same signature and could not
    /// coexist with the first.
    /// </summary>
    public static string GetUsefulDescription(TechID id)
    {
        return m_usefulTechDescriptions[(int)id];
    }
    
    /// <summary>
    /// Special-item lookup, valid for values 0 to 22.
    /// </summary>
    public static string GetDescription(SpecialID id)
    {
        return m_specialDescriptions[(int)id];
    }
    
    /// <summary>
    /// Planet lookup, valid for values 0 to 50.
    /// </summary>
    public static string GetDescription(PlanetID id)
    {
        // The arrays are private and never written after initialization, so repeated lookups with
        // one id return the same string.
        return m_planetDescriptions[(int)id];
    }

    #endregion
}
