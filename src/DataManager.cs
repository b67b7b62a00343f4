/*
 * Holds one game's progress in a single DATA struct and moves it between memory and a binary file
 * per save slot. Initialize fills the struct with defaults. Load, Save and DeleteData first
 * rewrite the leading digit of the static file name to pick a slot, and SaveDirectory builds the
 * path from that name, so every file call depends on that shared static state. Saving hands the
 * struct to SaveTool.WriteStruct and loading hands it to LoadTool.ReadStruct, which in turn call
 * DATA.Write and DATA.Read. Game code reads and changes the fields through the static Instance and
 * its properties.
 */
using UnityEngine;
using System.IO;

public class DataManager : Manager
{
    // ========================== MACROS ========================================
    private const int INVENTORY_SIZE = 100;
    // ========================== END MACROS ====================================

    #region SAVE DATA

    // default file info
    static string s_fileName = "0SaveData.bin";

    // static members
    static DataManager s_dataManager;
    /// <summary>
    /// Slot last chosen by Load. Only Load and HasSaveDataInSlot assign it, and HasSaveDataInSlot
    /// puts the old value back before returning.
    /// </summary>
    static int s_fileSlot;

    /// <summary>
    /// The file holds these fields back to back in the order Write lists them, and Read must take
    /// them in that same order. Read fills each array at the length SetDefault gives it, so adding,
    /// removing, reordering or resizing a field changes which bytes each later field receives.
    /// </summary>
    private struct DATA : ILoadTool, ISaveTool
    {
        //Miscellaneous Info
        public bool isTutorialEnabled;
        public bool isSFXPlaying;
        public bool isBGMPlaying;
        
        // save slot
        public uint saveSlot;
        //Tasks
        public uint currentTurn;
        public int[] tasksDone;
        public int[] tasksToRemove;
        
        //item ID's
        public string[] itemIDsOwned;
        //item amounts owned
        public int[] itemAmountsOwned;

        //maincamera position
        public Vector3 camPos;
        //planet zoomed in
        public int    planetZoomed;

        public string[] heroData;
        //planet shroud
        public uint[] shrouds;
        // combat
        public int[] combatID;
        public int[] combatCtr;
        
        // dialog
        public uint[] dialogsDone;
        // ending
        public uint[] endingsDone;

        // default initialization values
        public void SetDefault()
        {
            // The tutorial, SFX and BGM flags all start true. DeleteData turns the tutorial flag
            // back off after calling this.
            isTutorialEnabled = true;
            isSFXPlaying = true;
            isBGMPlaying = true;

            saveSlot = 0;

            currentTurn = 0;
            // These lengths also set how many elements Read takes from the file for each array,
            // because LoadTool's ref-array overloads read exactly toRead.Length values. Changing
            // one shifts every field read after it.
            tasksDone = new int[277];
            tasksToRemove = new int[277];
            // Item IDs and amounts are parallel arrays indexed together, so both take the same
            // INVENTORY_SIZE length.
            itemIDsOwned = new string[INVENTORY_SIZE];
            itemAmountsOwned = new int[INVENTORY_SIZE];

            camPos = new Vector3(0,0,-40);
            planetZoomed = -1; 


            // Entries of heroData start null; SaveTool writes them as empty strings.
            heroData = new string[8];
            shrouds = new uint[51];
            combatID = new int[44];
            combatCtr = new int[44];
            dialogsDone = new uint[789];
            endingsDone = new uint[5];

        }

        // serialization/deserialization
        public void Write(BinaryWriter writer)
        {
            //misc
            SaveTool.Write(writer, isTutorialEnabled);
            SaveTool.Write(writer, isSFXPlaying);
            SaveTool.Write(writer, isBGMPlaying);
            // date
            SaveTool.Write(writer, saveSlot);
            SaveTool.Write(writer, currentTurn);
            SaveTool.Write(writer, tasksDone);
            SaveTool.Write(writer, tasksToRemove);

            // inventory
            SaveTool.Write(writer, itemIDsOwned);
            SaveTool.Write(writer, itemAmountsOwned);

            //cam pos
            SaveTool.Write(writer, camPos);
            // planet zoomed
            SaveTool.Write(writer, planetZoomed);

            // generic hero data
            SaveTool.Write(writer, heroData);

            // unshroud
            SaveTool.Write(writer, shrouds);

            // combat
            SaveTool.Write(writer, combatID);
            SaveTool.Write(writer, combatCtr);

            // dialog
            SaveTool.Write(writer, dialogsDone);

            // endings
            SaveTool.Write(writer, endingsDone);
        }
        /// <summary>
        /// Mirrors Write step for step. The ref array overloads fill the arrays m_data already
        /// holds, so SetDefault must have run first; a null array reads nothing, and every later
        /// field is then read from the wrong bytes.
        /// </summary>
        public void Read(BinaryReader reader)
        {
            // misc
            LoadTool.Read(reader, out isTutorialEnabled);
            LoadTool.Read(reader, out isSFXPlaying);
            LoadTool.Read(reader, out isBGMPlaying);
            // date
            LoadTool.Read(reader, out saveSlot);
            LoadTool.Read(reader, out currentTurn);
            LoadTool.Read(reader, ref tasksDone);
            LoadTool.Read(reader, ref tasksToRemove);

            // inventory
            LoadTool.Read(reader, ref itemIDsOwned);
            LoadTool.Read(reader, ref itemAmountsOwned);
            
            //mainCamera
            LoadTool.Read(reader, ref camPos);
            // planet zoomed
            LoadTool.Read(reader, out planetZoomed);

            // generic hero data
            LoadTool.Read(reader, ref heroData);

            // unshroud
            LoadTool.Read(reader, ref shrouds);

            // combat
            LoadTool.Read(reader, ref combatID);
            LoadTool.Read(reader, ref combatCtr);

            // dialog
            LoadTool.Read(reader, ref dialogsDone);

            // ending
            LoadTool.Read(reader, ref endingsDone);
        }
    } 
    #endregion SAVE DATA

    #region PROPERTIES
    /// <summary>
    /// Sole copy of the save state. Arrays are reference types, so the array properties below hand
    /// out the live arrays, and callers can change them in place without using the setter.
    /// </summary>
    DATA m_data;

    // properties
    public static DataManager Instance { get { return s_dataManager; } }
    // misc
    public bool IsTutorialEnabled
    {
        get{ return m_data.isTutorialEnabled; }
        set { m_data.isTutorialEnabled = value; }
    }
    //sound
    public bool IsSFXPlaying
    {
        get { return m_data.isSFXPlaying; }
        set { m_data.isSFXPlaying = value; }
    }
    public bool IsBGMPlaying
    {
        get { return m_data.isBGMPlaying; }
        set { m_data.isBGMPlaying = value; }
    }
 
    public uint CurrentTurn
    {
        get {
            return m_data.currentTurn;
        }
        set { m_data.currentTurn = value; }
    }
    public int[] TasksDone
    {
        get { return m_data.tasksDone; }
        set { m_data.tasksDone = value; }
    }

    public int[] TasksToRemove
    {
        get { return m_data.tasksToRemove; }
        set { m_data.tasksToRemove = value; }
    }
    public Vector3 CameraWorldPos
    {
        get
        {
            return m_data.camPos;
        }
        set { m_data.camPos = value; }
    }
    public string[] ItemIDsOwned
    {
        get { return m_data.itemIDsOwned; }
        set { m_data.itemIDsOwned = value; }
    }
    public int[] ItemAmounts
    {
        get { return m_data.itemAmountsOwned; }
        set { m_data.itemAmountsOwned = value; }
    }

    public string[] HeroData
    {
        get { return m_data.heroData; }
        set { m_data.heroData = value; }
    }
    public uint[] PlanetShrouds
    {
        get { return m_data.shrouds; }
        set { m_data.shrouds = value; }
    }
    public int PlanetZoomed
    {
        get { return m_data.planetZoomed; }
        set { m_data.planetZoomed = value; }
    }

    public int[] CombatTaskIDs
    {
        get { return m_data.combatID; }
        set { m_data.combatID = value; }
    }
    public int[] CombatCounters
    {
        get { return m_data.combatCtr; }
        set { m_data.combatCtr = value; }
    }

    /// <summary>
    /// Load stores the requested slot here when no file exists for it; when a file is loaded, the
    /// value comes from that file instead.
    /// </summary>
    public uint SaveSlotFrom
    {
        get { return m_data.saveSlot; }
        set { m_data.saveSlot = value; }
    }
    public uint[] DialogsDone
    {
        get { return m_data.dialogsDone; }
        set { m_data.dialogsDone = value; }
    }

    public uint[] EndingsDone
    {
        get { return m_data.endingsDone; }
        set { m_data.endingsDone = value; }
    }

    #endregion PROPERTIES

    #region COMPONENT METHODS

    void Awake()
    {
        // Instance returns null until Awake runs and again after OnDestroy.
        s_dataManager = this;
    }

    void OnDestroy()
    {
        s_dataManager = null;
    }

    /// <summary>
    /// Replaces m_data with defaults and ignores param. It must run before Load, because Read needs
    /// allocated arrays to fill.
    /// </summary>
    public override void Initialize(params object[] param)
    {
        m_data = new DATA();
        m_data.SetDefault();

        m_hasInitialized = true;
    }

    bool m_hasInitialized = false;
    public override bool HasInitialized() { return m_hasInitialized; }

    /// <summary>
    /// Picks the file by replacing the first character of s_fileName; for example, slot 2 turns
    /// "0SaveData.bin" into "2SaveData.bin". A slot outside 0 to 3 keeps whichever name was set
    /// last. The bool from _SaveData is dropped, so a failed write shows only in the log.
    /// </summary>
    public void Save(int saveSlot)
    {        
        if (saveSlot >= 0 && saveSlot <= 3)
            s_fileName = saveSlot.ToString() + s_fileName.Substring(1);

        _SaveData(SaveDirectory);
    }

    /// <summary>
    /// If the slot's file exists, its contents overwrite m_data in place. Otherwise the data resets
    /// to defaults and saveSlot records the requested slot number.
    /// </summary>
    public void Load(int saveSlot)
    {        
        if (saveSlot >= 0 && saveSlot <= 3)
        {
            s_fileSlot = saveSlot;
            s_fileName = saveSlot.ToString() + s_fileName.Substring(1);
        }

        if (CheckIfNewGame() == false)
        {
            _LoadData(SaveDirectory);
        }
        else
        {
            // since we are loading a new game (data could not be loaded from)
            // set to default some fields
            m_data.SetDefault();
            m_data.saveSlot = (uint)saveSlot;
        }
    }

    /// <summary>
    /// Resets memory to defaults with the tutorial flag off, then removes the slot's file.
    /// File.Delete raises no error when the file itself does not exist.
    /// </summary>
    public void DeleteData(int saveSlot)
    {        
        if (saveSlot >= 0 && saveSlot <= 3)
            s_fileName = saveSlot.ToString() + s_fileName.Substring(1);

        m_data.SetDefault();
        m_data.isTutorialEnabled = false;
        File.Delete(SaveDirectory);
    }

    #endregion COMPONENT METHODS

    #region DATA METHODS

    /// <summary>
    /// returns if the given data slot has something in it
    /// </summary>
    public bool HasSaveDataInSlot(int saveSlot)
    {
        // save a backup
        int slot = s_fileSlot;

        string filename = s_fileName;        
        // Only slots 0 to 2 are switched here; any other value tests whichever file name is
        // current. The backup taken above is restored afterwards, so later Save and Load calls
        // keep their slot.
        if (saveSlot >= 0 && saveSlot <= 2)
        {
            s_fileSlot = saveSlot;            
            s_fileName = saveSlot.ToString() + s_fileName.Substring(1);
        }

        // w is true when the chosen slot's file exists.
        bool w = !CheckIfNewGame();

        s_fileSlot = slot;
        s_fileName = filename;

        return w;
    }

    /// <summary>
    /// saves the data state
    /// saves the data file
    /// </summary>
    bool _SaveData(string fileDir)
    {
        // Makes sure the SavedData folder exists before File.Open tries to create the file in it.
        if (ValidateDirectoryFolder(fileDir, s_fileName))
        {
            try
            {
                // FileMode.Create replaces any existing file for the slot. Any exception from
                // opening or writing is logged and returned as false.
                using (FileStream fs = File.Open(fileDir, FileMode.Create))
                using (BinaryWriter br = new BinaryWriter(fs))
                {
                    SaveTool.WriteStruct(br, ref m_data);
                    br.Close();
                }
                return true;
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// loads data into memory
    /// </summary>
    bool _LoadData(string fileDir)
    {
        if (ValidateDirectoryFolder(fileDir, s_fileName))
        {
            try
            {
                // FileMode.Open throws if the file is missing, which is why Load checks
                // CheckIfNewGame first. A file shorter than the layout throws EndOfStreamException
                // partway through, and the fields already read stay in m_data.
                using (FileStream fs = File.Open(fileDir, FileMode.Open))
                using (BinaryReader br = new BinaryReader(fs))
                {
                    LoadTool.ReadStruct(br, ref m_data);
                    br.Close();
                }
                return true;
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// create a directory if needed
    /// </summary>
    public bool ValidateDirectoryFolder(string fileDir, string fileName)
    {
        // fileName must be the tail of fileDir. Removing its length leaves the folder; for
        // example, ".../SavedData/0SaveData.bin" minus the 13 characters of "0SaveData.bin" gives
        // ".../SavedData/". Both branches return true. This method runs outside _SaveData's try
        // block, so an error while creating the folder reaches the caller.
        if (!File.Exists(fileDir))
        {
            string subFolder = string.Empty;
            subFolder = fileDir.Remove(fileDir.Length - fileName.Length);

            if (!Directory.Exists(subFolder))
            {
                Directory.CreateDirectory(subFolder);
            }

            return true;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// checks if there is a save data in the given file directory
    /// </summary>
    /// <returns>true if the data is new</returns>
    public bool CheckIfNewGame()
    {
        // Tests only that the current slot's file exists, so an empty or damaged file still counts
        // as a saved game.
        if (File.Exists(SaveDirectory))
            return false;

        return true;
    }

    /// <summary>
    /// returns the data directory folder
    /// </summary>
    public string SaveDirectory
    {
        get
        {
            // Android and iOS store saves under persistentDataPath, and every other platform
            // stores them under Application.dataPath. Both paths append the current s_fileName, so
            // the result changes whenever a slot call rewrites that name.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                case RuntimePlatform.IPhonePlayer:
                    return Application.persistentDataPath + "/SavedData/" + s_fileName;
                default:
                    return Application.dataPath + "/SavedData/" + s_fileName;
            }
        }
    }
    #endregion DATA METHODS
}
