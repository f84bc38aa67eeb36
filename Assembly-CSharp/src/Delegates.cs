/// <summary>
/// Callback types shared across the game: no argument, one generic argument, and a tile index for
/// land skills.
/// </summary>
public delegate void DeleGenericNoParam();

public delegate void DeleGenericOneParam<T>(T _param);

public delegate void DelegateClose();

public delegate void CompleteNotification();

public delegate void CompleteSubNotification();

public delegate void ActiveLandSkillDelegate(int _tileIdx);
