/*
 * Drives one save slot in the main menu. Start reads persistentDataPath/EmpireManager{saveId}.txt
 * through a BinaryFormatter with the restricted SaveData binder and shows turn, land count,
 * difficulty and race. When no file exists, it shows the empty panel with a random race face
 * instead. The buttons load, create or delete this slot and switch among the empty, filled and
 * delete-confirm panels.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class SaveElement : MonoBehaviour {
	public UILabel turnLabel;
	public UILabel landsLabel;
	public UILabel diffLabel;
	public MainMenuScript mainScript;
	public GameObject emptyElement;
	public GameObject filedElement;
	public GameObject deleteElement;
	public CustomRaceSprite[] generalFace;

	public string saveName = "EmpireManager";
	public int saveId = 1;

	// Use this for initialization
	void Start () {
		SaveData tempSum = new SaveData();
		deleteElement.SetActive(false);

		// Slot 2, for example, reads persistentDataPath + "/EmpireManager2.txt".
		if (File.Exists(Application.persistentDataPath + "/EmpireManager"+saveId.ToString()+".txt"))
		{
			Stream TestFileStream = File.Open(Application.persistentDataPath + "/EmpireManager"+saveId.ToString()+".txt", FileMode.Open);
			if(TestFileStream != null){
				BinaryFormatter serializer = new BinaryFormatter();
                serializer.Binder = new SaveData.VersionDeserializationBinder();
                Debug.Log ("Reading Data"); 
				// Deserialization uses the restricted binder. A corrupt file throws here, and the
				// stream is closed all the same.
				try {
					tempSum = (SaveData)serializer.Deserialize(TestFileStream);
				} finally {
					TestFileStream.Close();
				}
				turnLabel.text = tempSum.turnNumber.ToString();
				landsLabel.text = tempSum.lands.ToString();
				// The stored difficulty integer is shown by its Game_Resources.Diffucult enum
				// name.
				diffLabel.text = ((Game_Resources.Diffucult)tempSum.difficult).ToString();
                generalFace[0].updateSpriteManual((ArmySettings.Race)tempSum.playerRace);
				emptyElement.SetActive(false);
				filedElement.SetActive(true);
			}
		} else {
            // An empty slot shows a random race; the upper bound is exclusive.
            generalFace[1].updateSpriteManual((ArmySettings.Race)Random.Range(0, (int)ArmySettings.Race.MaxRace));
            emptyElement.SetActive(true);
			filedElement.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () {
	}

	public void LoadGameClick(){
		mainScript.LoadGame(saveId);
	}

	public void deleteSaveClick(){
		// File.Delete does nothing when the file is absent; the slot then shows its empty panel.
		File.Delete(Application.persistentDataPath + "/EmpireManager"+saveId.ToString()+".txt");
		emptyElement.SetActive(true);
		filedElement.SetActive(false);
		deleteElement.SetActive(false);
    }

	public void CreateSaveClick(){
		// The slot number is set on mainScript before NewGameClick runs.
		mainScript.currentSave = saveId;
		mainScript.NewGameClick();
	}

	public void showDeleteSaveClick(){
		emptyElement.SetActive(false);
		filedElement.SetActive(false);
		deleteElement.SetActive(true);
	}

	public void hideDeleteSaveClick(){
		emptyElement.SetActive(false);
		filedElement.SetActive(true);
		deleteElement.SetActive(false);
	}
}
