namespace Welravia
{
    /// <summary>
    /// The state of a world object, as its database actor's "Status" field names it.
    /// </summary>
    public enum ObjectStatus
    {
        Normal,
        Hidden,
    }

    /// <summary>
    /// What a world object is, as its database actor's "ObjectType" field names it.
    /// </summary>
    public enum ObjectType
    {
        None,
        Character,
        Item,
        Trigger,
        Position_QuestCancel,
    }

    /// <summary>
    /// An inner portal leads to another level of the map; an outer one leaves it.
    /// </summary>
    public enum PortalType
    {
        Inner,
        Outer,
    }

    /// <summary>
    /// The levels sharing a number ("03_A", "03_B") form one group.
    /// </summary>
    public enum LevelGroup
    {
        Level_01,
        Level_02,
        Level_03,
        Level_18,
    }

    /// <summary>
    /// The way a character's body faces, in the order of SetCharacterDirection's index.
    /// </summary>
    public enum CharacterDirectionType
    {
        Down,
        LeftDown,
        Left,
        LeftUp,
        Up,
        RightUp,
        Right,
        RightDown,
    }
}
