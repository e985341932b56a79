/*
 * Saves the board, score, high score, level, time, hearts and a save counter to PlayerPrefs, and
 * restores them into PlayGame's static fields. Guarded values are stored as a pair, the plain
 * value plus a key ending in Ex, and the two are checked against each other on load. LoadMap
 * expects PlayGame's board dimensions to match those used when saving.
 */
using UnityEngine;

public class SaveGame : MonoBehaviour
{
    public static SaveGame current;
    public string _saveMap;
    private string _dbMap = "dbMap1";
    private string[] _cells;
    public string _dbCount = "cc1";
    public int _count;

    private string _dbCountAnimal = "dbCountAnimal";

    private string _dbScore = "dbScore";
    private string _dbHighScore = "dbHighScore";

    private string _dbLevel = "dbLevel";
    private string _dbTime = "dbTime";

    private string _dbHeart = "dbHeart";

    void Awake()
    {
        current = this;
    }
    void Start()
    {

    }


    void Update()
    {

    }


    public void SaveMap()
    {
        // Each cell is written with a leading dash, so a 2x2 board holding 0,3,0,5 becomes
        // -0-3-0-5.
        _saveMap = "";

        for (int i = 1; i <= PlayGame._Hang; i++)
        {
            for (int j = 1; j <= PlayGame._Cot; j++)
            {
                _saveMap = _saveMap + "-" + PlayGame.current._Matrix[i][j].ToString();
            }
        }

        PlayerPrefs.SetString(_dbMap, _saveMap);

        Savedata(PlayGame._currentScore, _dbScore);

        SaveItemInt(PlayGame._Level, _dbLevel);
        SaveItemInt((int)PlayGame._currentTime, _dbTime);

        // The counter rises by one per save. Loaddata treats a zero counter as meaning there is no
        // saved pair to check.
        current._count++;
        SaveCount();

        SaveHeart();
        SaveHighScore();
    }

    public void SaveHighScore()
    {
        Savedata(PlayGame._HighScore, _dbHighScore);
    }

    public void LoadHighScore()
    {
        PlayGame._HighScore = Loaddata(_dbHighScore);
    }

    public void SaveHeart()
    {
        Savedata(PlayGame._currentHeart, _dbHeart);
    }

    public void LoadHeart()
    {
        PlayGame._currentHeart = Loaddata(_dbHeart);
    }

    public void LoadMap()
    {
        _saveMap = PlayerPrefs.GetString(_dbMap);
        // Splitting on the leading dash yields an empty first element, so reading starts at index
        // 1: -0-3-0-5 gives cells 1 to 4 as 0,3,0,5.
        _cells = _saveMap.Split('-');

        int j = 1;
        // Recounted from the loaded board, with each nonzero cell counting as one animal.
        PlayGame._CountAllAnimal = 0;
        for (int i = 1; i <= PlayGame._Hang; i++)
        {
            for (int k = 1; k <= PlayGame._Cot; k++)
            {
                PlayGame.current._Matrix[i][k] = int.Parse(current._cells[j]);
                if (PlayGame.current._Matrix[i][k] != 0)
                {
                    PlayGame._CountAllAnimal++;
                }
                j++;
            }
        }

        PlayGame._currentScore = Loaddata(_dbScore);

        PlayGame._Level = LoadItemInt(_dbLevel);
        PlayGame._currentTime = LoadItemInt(_dbTime);

        LoadHeart();

        LoadHighScore();
    }

    public void LoadAll()
    {
        LoadMap();
    }
    public void SaveItemInt(int value, string db)
    {

        PlayerPrefs.SetInt(db, value);
    }

    public int LoadItemInt(string db)
    {
        return PlayerPrefs.GetInt(db);
    }

    public void SaveCount()
    {
        PlayerPrefs.SetInt(_dbCount, _count);
    }

    public int LoadCount()
    {
        _count = PlayerPrefs.GetInt(_dbCount);
        return _count;
    }

    public void Savedata(GuardedInt data, string name)
    {
        PlayerPrefs.SetInt(name, data.Get());
        PlayerPrefs.SetInt(name + "Ex", data.GetNativeEx());
    }

    public GuardedInt Loaddata(string name)
    {
        int res = PlayerPrefs.GetInt(name);
        int resEx = PlayerPrefs.GetInt(name + "Ex");

        // Every load adds another GuardedInt component to this GameObject.
        GuardedInt data = this.gameObject.AddComponent<GuardedInt>();
        data.Set(0);

        // A value is accepted when the Ex copy minus Offset equals the stored value, or when the
        // counter or the value is zero. Otherwise the result is -1 and the static Hack flag is
        // raised.
        if (res == (resEx - GuardedInt.Offset) || _count == 0 || res == 0)
        {
            data.Set(res);
        }
        else
        {
            data.Set(-1);
            GuardedInt.Hack = true;
        }
        return data;
    }
}
