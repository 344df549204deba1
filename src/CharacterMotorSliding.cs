// Small sliding related stateful logic & input handling
[System.Serializable]
public class CharacterMotorSliding
{
    public bool enabled = true;              // Enable sliding?
    public float slidingSpeed = 15.0f;       // How fast do we slide along the crest?
    /// <summary>
    /// Like speedControl, this is a fraction where 1 means 100% of normal control, so 0.5 would
    /// give half.
    /// </summary>
    public float sidewaysControl = 1.0f;     // How much control in the direction orthogonal to crest gradient (1 = 100%)?
    public float speedControl = 0.4f;        // How much control in the direction we're currently moving in anyway (1 = 100%)?
}
