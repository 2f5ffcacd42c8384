/*
 * Holds the saved game state and serializes it through ISerializable, storing each field under a
 * short fixed key. GetObjectData and the deserialization constructor must use the same key for
 * each field. The nested binder limits what a BinaryFormatter may rebuild to SaveData, primitives,
 * strings and arrays of those, resolving names against the executing assembly first. lands counts
 * conquered provinces.
 */
using System;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable()]
public class SaveData : System.Runtime.Serialization.ISerializable {
	/// <summary>
	/// Default for a newly created SaveData; deserialization overwrites it.
	/// </summary>
	public int difficult = 2;
	public int turnNumber;
	public int playerRace;
	public int Gold;
	public int Food;
	public int Minerals;
	public int Farmers;
	public int Miners;
	public int Unemployed;
	public int ScientistsUnemployed;
	public int[] Army;
	public float[] ScienceLevel;
	public int[] scientistsInScience;
	public int WonderProgress;

	public bool[] ConqueredProvincesId;
	public int[] EnemyPresetId;

	public int[] BattleWinLost;

	public int mesagesInt;
	public string mesagesText;
	public int[] provincesRaces;

    public float enemyRideChance;
    public int enemyRideProvinceId;

    public SaveData (){
	}

    /// <summary>
    /// Called by the formatter on load. GetValue throws SerializationException for a missing key,
    /// so every key written by GetObjectData must be present in the file.
    /// </summary>
    public SaveData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
    {
        //Get the values from info and assign them to the appropriate properties
        difficult = (int)info.GetValue("di", typeof(int));
        turnNumber = (int)info.GetValue("tn", typeof(int));
        playerRace = (int)info.GetValue("pr", typeof(int));
        Gold = (int)info.GetValue("go", typeof(int));
        Food = (int)info.GetValue("fo", typeof(int));
        Minerals = (int)info.GetValue("mi", typeof(int));
        Farmers = (int)info.GetValue("fa", typeof(int));
        Miners = (int)info.GetValue("mr", typeof(int));
        Unemployed = (int)info.GetValue("un", typeof(int));
        ScientistsUnemployed = (int)info.GetValue("su", typeof(int));
        Army = (int[])info.GetValue("arr", typeof(int[]));
        ScienceLevel = (float[])info.GetValue("sl", typeof(float[]));
        scientistsInScience = (int[])info.GetValue("sis", typeof(int[]));
        WonderProgress = (int)info.GetValue("wp", typeof(int));
        ConqueredProvincesId = (bool[])info.GetValue("cpi", typeof(bool[]));
        EnemyPresetId = (int[])info.GetValue("epi", typeof(int[]));
        BattleWinLost = (int[])info.GetValue("bwl", typeof(int[]));
        mesagesInt = (int)info.GetValue("msgi", typeof(int));
        mesagesText = (string)info.GetValue("msgtxt", typeof(string));
        provincesRaces = (int[])info.GetValue("proRa", typeof(int[]));

        enemyRideChance = (float)info.GetValue("rideCh", typeof(float));
        enemyRideProvinceId = (int)info.GetValue("ridePID", typeof(int));
    }

    /// <summary>
    /// Set as BinaryFormatter.Binder, so only SaveData and primitive, string or array-of-those
    /// types can be rebuilt from a save file.
    /// </summary>
    public sealed class VersionDeserializationBinder : System.Runtime.Serialization.SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName))
            {
                System.Type typeToDeserialize = null;

                // The recorded assembly name is replaced by the executing assembly's, so a saved
                // type name resolves to this build's type; the bare type name is the fallback.
                assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;

                // The following line of code returns the type.
                typeToDeserialize = System.Type.GetType(String.Format("{0}, {1}", typeName, assemblyName)) ?? System.Type.GetType(typeName);

                if (!IsSaveDataType(typeToDeserialize))
                {
                    throw new System.Runtime.Serialization.SerializationException("Unexpected type in save data: " + typeName);
                }

                return typeToDeserialize;
            }

            // An empty assembly or type name is rejected as well.
            throw new System.Runtime.Serialization.SerializationException("Unexpected type in save data.");
        }

        private static bool IsSaveDataType(Type type)
        {
            if (type == null)
            {
                return false;
            }
            // Arrays are judged by their element type, so int[], bool[], float[] and string[] pass
            // while a jagged int[][] does not.
            if (type.IsArray)
            {
                type = type.GetElementType();
            }
            // IsPrimitive covers int, float and bool, but not decimal or DateTime.
            return type == typeof(SaveData) || type.IsPrimitive || type == typeof(string);
        }
    }

    /// <summary>
    /// Counts the true entries of ConqueredProvincesId, which must be non-null; for example, {true,
    /// false, true} gives 2.
    /// </summary>
    public int lands{
        get
        {
            int res = 0;
            for (int i = 0; i < ConqueredProvincesId.Length; i++)
            {
                if (ConqueredProvincesId[i])
                {
                    res++;
                }
            }
            return res;
        }
    }

    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
    {
        //You can use any custom name for your name-value pair. But make sure you
        // read the values with the same name. For ex:- If you write EmpId as "EmployeeId"
        // then you should read the same with "EmployeeId"
        info.AddValue("di", difficult);
        info.AddValue("tn", turnNumber);
        info.AddValue("pr", playerRace);
        info.AddValue("go", Gold);
        info.AddValue("fo", Food);
        info.AddValue("mi", Minerals);
        info.AddValue("fa", Farmers);
        info.AddValue("mr", Miners);
        info.AddValue("un", Unemployed);
        info.AddValue("su", ScientistsUnemployed);
        info.AddValue("arr", Army);
        info.AddValue("sl", ScienceLevel);
        info.AddValue("sis", scientistsInScience);
        info.AddValue("wp", WonderProgress);
        info.AddValue("cpi", ConqueredProvincesId);
        info.AddValue("epi", EnemyPresetId);
        info.AddValue("bwl", BattleWinLost);
        info.AddValue("msgi", mesagesInt);
        info.AddValue("msgtxt", mesagesText);
        info.AddValue("proRa", provincesRaces);

        info.AddValue("rideCh", enemyRideChance);
        info.AddValue("ridePID", enemyRideProvinceId);
    }
}
