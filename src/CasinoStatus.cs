/// <summary>
/// Casino states. Wait is 0 and therefore the default, not Idle.
/// </summary>
public enum CasinoStatus{Wait,Spin,Idle}
