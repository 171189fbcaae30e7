using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Class containing all data needed to save game.
/// </summary>
[System.Serializable]
public class SaveData {

    /// <summary>
    /// This used for upper achievement
    /// </summary>
    public bool rateWindowVisible;
    /// <summary>
    /// BinaryFormatter stores fields by name, so renaming or removing a field changes how existing
    /// saves load.
    /// </summary>
    public bool gameFinished;

    /// <summary>
    /// account
    /// </summary>
    public int moneyAmount;

    /// <summary>
    /// ranking
    /// </summary>
    public int grandChallengeScores;
    public int grandChallengeMoney;

    /// <summary>
    /// Save game progress in normal mode
    /// </summary>
    public int lastUnlockedLevel;
    /// <summary>
    /// length for each level unlocked
    /// </summary>
    public int[] starsPerLevel;
    /// <summary>
    /// best level points
    /// </summary>
    public int[] topGoldPerLevel;
    /// <summary>
    /// used in highest level achievement
    /// </summary>
    public int gameLaunchCounter;

    /// <summary>
    /// data save when play game but not final (quit game) or after prev level before next level load
    /// </summary>
    public int currentLevel;
    public int slowMoValue;
    /// <summary>
    /// Field types must be ones SaveDataBinder accepts; a new field type makes every load throw
    /// until the binder allows it.
    /// </summary>
    public List<string> standardAchievements;
    public List<string> incrementalAchievements;

    public string backgroundInGame;
    public string boardInGame;
    public string cupInGame;
    public string ribbonLInGame;
    public string ribbonRInGame;

    /// <summary>
    /// theme shop
    /// </summary>
    public List<string> boughtItems;

    /// <summary>
    /// Serializes data to an array of bytes
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static byte[] ToBytes(SaveData data)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // ToArray copies the written bytes, so the returned array stays valid after the stream is
        // disposed.
        using (var memStream = new MemoryStream())
        {
            formatter.Serialize(memStream, data);
            return memStream.ToArray();
        }
    }

    /// <summary>
    /// Create data from array of bytes
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static SaveData FromBytes(byte[] data)
    {
        using (var memStream = new MemoryStream())
        {
            BinaryFormatter binForm = new BinaryFormatter();
            // Restricts which types the saved bytes may create.
            binForm.Binder = new SaveDataBinder();
            memStream.Write(data, 0, data.Length);
            // Rewind after writing, otherwise Deserialize starts at the end of the stream.
            memStream.Seek(0, SeekOrigin.Begin);
            // Throws on unexpected types or damaged bytes; null data fails earlier at data.Length.
            return (SaveData)binForm.Deserialize(memStream);
        }
    }

    /// <summary>
    /// Only lets the types that make up save data be deserialized
    /// </summary>
    private sealed class SaveDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Only the type name is compared and the assembly name is ignored.
            if (typeName == typeof(SaveData).FullName)
            {
                return typeof(SaveData);
            }
            // Generic list names carry the element's assembly details, so only the prefix is
            // matched.
            if (typeName != null && typeName.StartsWith("System.Collections.Generic.List`1[[System.String,", StringComparison.Ordinal))
            {
                return typeof(List<string>);
            }
            // Any other type aborts the whole load.
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }
}
