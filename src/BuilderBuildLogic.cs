/*
 * Owns the builder's fuel and its three platform slots, each with its own type data and cooldown
 * clock. An input action maps to a slot index 0 to 2, BuildPlatform checks cooldown and fuel, asks
 * PlatformManager to place the platform at the builder's x and y, and only on a successful
 * placement starts the slot's cooldown and spends fuel. Fuel refills over time in Update and is
 * clamped to the range 0 to MaxFuel. When online, the owner pushes the new fuel value and the
 * slot's activation to other clients through RPCs.
 */
using Photon.Pun;
using UnityEngine;

public class BuilderBuildLogic : MonoBehaviourPun
{
    [HideInInspector] public BuilderManager BuilderManager;

    public PlatformsInventorySO PlatformsInventory;

    #region Fuel
    [Header("Fuel")]
    public float InitialFuel = 100f;
    public float MaxFuel = 100f;
    public float FuelChargingSpeed = 5f;

    private float _fuel;
    public float Fuel
    {
        get
        {
            return _fuel;
        }

        private set
        {
            // Every write through the property is clamped, so overspending or overcharging cannot
            // leave the range 0 to MaxFuel.
            _fuel = Mathf.Clamp(value, 0f, MaxFuel);
        }

    }
    #endregion

    #region Platforms
    [Header("Platforms")]
    public bool StartWithPlatformsCharged = true;
    public PlatformData.PlatformType InitialPlatform1Type;
    public PlatformData.PlatformType InitialPlatform2Type = PlatformData.PlatformType.Heavy;
    public PlatformData.PlatformType InitialPlatform3Type = PlatformData.PlatformType.Barrier;

    private PlatformData _platform1Data;
    private float _platform1LastActivationTime;

    private PlatformData _platform2Data;
    private float _platform2LastActivationTime;

    private PlatformData _platform3Data;
    private float _platform3LastActivationTime;
    #endregion


    private void Awake()
    {
        BuilderManager = GetComponent<BuilderManager>();

        // InitialFuel is written straight to the field, so it is not clamped until the first write
        // through the property in Update.
        _fuel = InitialFuel;

        // Slot data must exist before the charged-start step below reads each slot's CooldownTime.
        SetPlatformTypes(InitialPlatform1Type, InitialPlatform2Type, InitialPlatform3Type);

        if (StartWithPlatformsCharged)
        {
            // Backdating the activation by one full cooldown makes the remaining cooldown exactly
            // 0 from the start, so every slot can be built at once.
            _platform1LastActivationTime = Time.time - _platform1Data.CooldownTime;
            _platform2LastActivationTime = Time.time - _platform2Data.CooldownTime;
            _platform3LastActivationTime = Time.time - _platform3Data.CooldownTime;
        }
    }

    private void Update()
    {
        // Example: a charging speed of 5 at 60 frames per second adds about 0.083 fuel per frame,
        // so 20 seconds refill from 0 to 100.
        Fuel += FuelChargingSpeed * Time.deltaTime;
    }

    /// <summary>
    /// Only swaps the slot data; activation times are kept, so a slot's running cooldown is
    /// measured against its new type's CooldownTime.
    /// </summary>
    public void SetPlatformTypes(PlatformData.PlatformType type1, PlatformData.PlatformType type2, PlatformData.PlatformType type3)
    {
        _platform1Data = PlatformsInventory.GetPlatform(type1);
        _platform2Data = PlatformsInventory.GetPlatform(type2);
        _platform3Data = PlatformsInventory.GetPlatform(type3);
    }


    /// <summary>
    /// Input message handlers: each maps one build action to its slot index.
    /// </summary>
    private void OnBuildPrimary()
    {
        BuildPlatform(0);
    }

    private void OnBuildSecondary()
    {
        BuildPlatform(1);
    }

    private void OnBuildTertiary()
    {
        BuildPlatform(2);
    }

    private void BuildPlatform(int index)
    {
        if (IsPlatformBuildable(index))
        {
            PlatformData platformData = GetPlatformDataFromIndex(index);

            Vector3 platformSpawnPosition = GetPlatformSpawnPosition();

            // Placement can still fail here after the fuel and cooldown checks; nothing is spent
            // in that case.
            if (PlatformManager.Instance.PlacePlatform(platformData.Type, platformSpawnPosition, BuilderManager.Team))
            {
                SetLastActivationTimeFromIndex(index, Time.time);

                if (BuilderManager.Online)
                {
                    // Only the index is sent; the receiver stamps its own Time.time, so the remote
                    // cooldown starts when the message arrives.
                    photonView.RPC("RPC_SyncPlatformLastActivationBuilder", RpcTarget.Others, index);
                }

                Fuel -= platformData.FuelCost;

                if (BuilderManager.Online)
                {
                    // The absolute fuel value is sent after the deduction, so remotes overwrite
                    // rather than subtract and cannot drift.
                    photonView.RPC("RPC_SyncFuelBuilder", RpcTarget.Others, Fuel);
                }
            }
            else
            {
                BuilderManager.AudioManager.PlaySoundEffect(BuilderAudioManager.AudioEffects.NoFuel);
                Debug.Log("Can't build platform. No Space");
            }
        }
        else
        {
            BuilderManager.AudioManager.PlaySoundEffect(BuilderAudioManager.AudioEffects.NoFuel);
            Debug.Log("Can't build platform. Cooldown expired: " + IsCooldownExpiredForPlatform(index) + ", Enough fuel: " + IsFuelEnoughForPlatform(index));
        }
    }

    public bool IsCooldownExpiredForPlatform(int index)
    {
        // An exact comparison is reliable because the clamp below returns exactly CooldownTime
        // once it has elapsed, and CooldownTime minus itself is 0.
        return GetRemainingCooldownTimeForPlatform(index) == 0f;
    }

    public bool IsFuelEnoughForPlatform(int index)
    {
        PlatformData platformData = GetPlatformDataFromIndex(index);

        return Fuel >= platformData.FuelCost;
    }

    public bool IsPlatformBuildable(int index)
    {
        return IsCooldownExpiredForPlatform(index) && IsFuelEnoughForPlatform(index);
    }

    public float GetTimePassedSinceLastActivationForPlatform(int index)
    {
        float lastActivationTime = GetLastActivationTimeFromIndex(index);

        return Time.time - lastActivationTime;
    }

    public float GetRemainingCooldownTimeForPlatform(int index)
    {
        float lastActivationTime = GetLastActivationTimeFromIndex(index);
        PlatformData platformData = GetPlatformDataFromIndex(index);

        float timeDiff = Time.time - lastActivationTime;

        // Example: with a 3 second cooldown activated 1 second ago, timeDiff is 1 and the result
        // is 2; after 5 seconds the clamp caps timeDiff at 3 and the result is 0.
        return platformData.CooldownTime - Mathf.Clamp(timeDiff, 0f, platformData.CooldownTime);
    }

    public float GetRemainingCooldownTimeInPercentage(int index)
    {
        float lastActivationTime = GetLastActivationTimeFromIndex(index);
        PlatformData platformData = GetPlatformDataFromIndex(index);

        float timeDiff = Time.time - lastActivationTime;

        // Same calculation as above divided by CooldownTime: 2 seconds remaining of 3 gives about
        // 0.67, and 1.0 right after activation.
        return (platformData.CooldownTime - Mathf.Clamp(timeDiff, 0f, platformData.CooldownTime)) / platformData.CooldownTime;
    }

    private float GetLastActivationTimeFromIndex(int index)
    {
        if (index == 0)
        {
            return _platform1LastActivationTime;
        }
        else if (index == 1)
        {
            return _platform2LastActivationTime;
        }
        else if (index == 2)
        {
            return _platform3LastActivationTime;
        }

        // Any index other than 0, 1 or 2 reads as an activation at time 0.
        return 0;
    }

    private void SetLastActivationTimeFromIndex(int index, float time)
    {
        if (index == 0)
        {
            _platform1LastActivationTime = time;
        }
        else if (index == 1)
        {
            _platform2LastActivationTime = time;
        }
        else if (index == 2)
        {
            _platform3LastActivationTime = time;
        }
    }

    public PlatformData GetPlatformDataFromIndex(int index)
    {
        if (index == 0)
        {
            return _platform1Data;
        }
        else if (index == 1)
        {
            return _platform2Data;
        }
        else if (index == 2)
        {
            return _platform3Data;
        }

        // Indexes other than 0, 1 or 2 yield null, which the callers above would dereference.
        return null;
    }

    private Vector3 GetPlatformSpawnPosition()
    {
        Vector3 builderPosition = transform.position;

        // Z is forced to 0, so platforms are always placed on the z = 0 plane whatever the
        // builder's depth.
        return new Vector3(builderPosition.x, builderPosition.y, 0);
    }

    public void Refuel()
    {
        // Refilling goes through the clamped setter, then is mirrored to other clients when
        // online.
        Fuel = MaxFuel;

        if (BuilderManager.Online)
        {
            photonView.RPC("RPC_SyncFuelBuilder", RpcTarget.Others, Fuel);
        }
    }

    [PunRPC]
    private void RPC_SyncFuelBuilder(float charge)
    {
        Fuel = charge;
    }

    [PunRPC]
    private void RPC_SyncPlatformLastActivationBuilder(int index)
    {
        SetLastActivationTimeFromIndex(index, Time.time);
    }
}
