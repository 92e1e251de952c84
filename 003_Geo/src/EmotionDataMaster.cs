/*
 * Converts one emotion master row into the data the emotion manager needs: a text id, a loop flag,
 * an icon sprite name and motion resource names for each sex. The constructor builds name arrays
 * only for the sexes the row targets, through generate_motion_names. GetMotionIds derives ids from
 * the emotion id alone, so the ids are the same for both sexes. Looping emotions get three names
 * and three ids, for the start, loop and end parts; other emotions get one of each.
 */
using Geo.Common.Tools;
using Geo.Common.Player;
using Geo.MasterData;

public class EmotionDataMaster 
{
    public EmotionDataMaster(EmotionData _data)
    {
        emotion_id = _data.EmotionId;
        nameTextId = _data.TextId;
        isLoop = _data.IsLoop;
        // The cast does not check range. A code outside 0 to 2 reaches the default branch below
        // and leaves both name arrays null.
        target_gender = (TargetGender)_data.TargetGender;
        // Example: IconId 12 gives "skill_icon_emo_12".
        iconSpriteName = ICON_SPRITE_NAME_PREFIX + _data.IconId;

        // A one-gender emote leaves the other gender's name array null, and GetMotionNames then
        // returns an empty array for that sex.
        switch (target_gender)
        {
            case TargetGender.Both:
                array_motion_names_male = generate_motion_names(_data.ResourceNumber, isLoop, TargetGender.Male);
                array_motion_names_female = generate_motion_names(_data.ResourceNumber, isLoop, TargetGender.Female);
                break;
            case TargetGender.Male:
                array_motion_names_male = generate_motion_names(_data.ResourceNumber, isLoop, TargetGender.Male);
                break;
            case TargetGender.Female:
                array_motion_names_female = generate_motion_names(_data.ResourceNumber, isLoop, TargetGender.Female);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The values match the raw TargetGender codes cast in the constructor.
    /// </summary>
    public enum TargetGender { Both = 0, Male = 1, Female = 2 }

    private const string ICON_SPRITE_NAME_PREFIX = "skill_icon_emo_";

    private const string RESOURCE_NAME_PREFIX = "STOP_Emotion_";
    private const string GENDER_SYMBOL_MALE = "_M";
    private const string GENDER_SYMBOL_FEMALE = "_F";
    private const string LOOP_PART_NAME_START = "_Start";
    private const string LOOP_PART_NAME_LOOP = "_Loop";
    private const string LOOP_PART_NAME_END = "_End";

    public bool isLoop { get; private set; }

    public int nameTextId { get; private set; }

    public string iconSpriteName { get; private set; }

    private string[] array_motion_names_male;

    private string[] array_motion_names_female;

    /// <summary>
    /// このエモーションのIDを格納します
    /// </summary>
    private int emotion_id;

    private TargetGender target_gender;

    public string[] GetMotionNames(LooksParameters.SexTypeCode _sex_type)
    {
        switch (_sex_type)
        {
            case LooksParameters.SexTypeCode.Male:
                // Clone returns a copy, so callers can change the returned array without altering
                // this emotion's names.
                return array_motion_names_male == null ? new string[0] : array_motion_names_male.Clone() as string[];

            case LooksParameters.SexTypeCode.Female:
                return array_motion_names_female == null ? new string[0] : array_motion_names_female.Clone() as string[];

            default:
                return new string[0];
        }
    }

    public int[] GetMotionIds()
    {
        int[] ids = new int[0];
        if (isLoop)
        {
            // Part indices 0, 1 and 2 line up with MotionData.MotionPart Start, Loop and End,
            // which MotionData uses to index this array.
            ids = new int[] { 
                MotionNamesUtility.CalcIDEmotion(emotion_id, 0), 
                MotionNamesUtility.CalcIDEmotion(emotion_id, 1), 
                MotionNamesUtility.CalcIDEmotion(emotion_id, 2) };
        }
        else
        {
            ids = new int[] { MotionNamesUtility.CalcIDEmotion(emotion_id, 0) };
        }

        return ids;
    }

    /// <summary>
    /// Example: number "07", looping, Male gives STOP_Emotion_07_M_Start, STOP_Emotion_07_M_Loop
    /// and STOP_Emotion_07_M_End. Non-looping Female gives STOP_Emotion_07_F.
    /// </summary>
    private static string[] generate_motion_names(string _number, bool _is_loop, TargetGender _gender)
    {
        string[] array_names;
        if (_is_loop)
        {
            array_names = new string[3];
            switch (_gender)
            {
                case TargetGender.Male:
                    array_names[0] = RESOURCE_NAME_PREFIX + _number + GENDER_SYMBOL_MALE + LOOP_PART_NAME_START;
                    array_names[1] = RESOURCE_NAME_PREFIX + _number + GENDER_SYMBOL_MALE + LOOP_PART_NAME_LOOP;
                    array_names[2] = RESOURCE_NAME_PREFIX + _number + GENDER_SYMBOL_MALE + LOOP_PART_NAME_END;
                    break;
                case TargetGender.Female:
                    array_names[0] = RESOURCE_NAME_PREFIX + _number + GENDER_SYMBOL_FEMALE + LOOP_PART_NAME_START;
                    array_names[1] = RESOURCE_NAME_PREFIX + _number + GENDER_SYMBOL_FEMALE + LOOP_PART_NAME_LOOP;
                    array_names[2] = RESOURCE_NAME_PREFIX + _number + GENDER_SYMBOL_FEMALE + LOOP_PART_NAME_END;
                    break;
                // The constructor passes only Male or Female. Any other gender leaves the array
                // filled with nulls.
                default:
                    break;
            }
        }
        else
        {
            array_names = new string[1];
            switch (_gender)
            {
                case TargetGender.Male:
                    array_names[0] = RESOURCE_NAME_PREFIX + _number + GENDER_SYMBOL_MALE;
                    break;
                case TargetGender.Female:
                    array_names[0] = RESOURCE_NAME_PREFIX + _number + GENDER_SYMBOL_FEMALE;
                    break;
                default:
                    break;
            }
        }
        return array_names;
    }
}
