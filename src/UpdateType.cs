/// <summary>
/// Which update loop a behaviour does its work in.
/// </summary>
public enum UpdateType {
    Update,
    FixedUpdate,
    LateUpdate
}
