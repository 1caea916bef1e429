/*
 * Checks the stat and timing rules directly against the static state classes, mostly after new
 * Game(5) has loaded the map scene. Buffed stat getters apply every entry in BuffList to a stored
 * base, and their setters work back through the same buffs to that base. Battery and health are
 * clamped, and reaching zero raises a NoBatteryBuff or a Rover Destroyed interrupt only once. In
 * UpdateBuffs, a value of 40 matches one game hour, which is how lifespans given in hours are
 * reached. Timestamp arithmetic carries each 24 hours into a day.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: buffed stats and their clamps, buffs, time stamps, movement hours,
/// interrupts and hibernation bounds. Each runs in the map scene, which the stat changes report to.
/// </summary>
public class RulesTests
{

    [Fact]
    public void Buffed_stats_apply_buffs_in_order_and_setters_store_the_base()
    {
        new Game(5);
        RoverStateManager.BuffList.Add(new Buff { drillRateMult = 2, drillRateChange = 1 });
        // With a stored base of 5, the multiplier is applied before the change: 5 × 2 + 1 = 11.
        // The second buff's -3 then brings it to 8.
        Assert.Equal(11f, RoverStateManager.drillRatePerHour);
        RoverStateManager.BuffList.Add(new Buff { drillRateChange = -3 });
        Assert.Equal(8f, RoverStateManager.drillRatePerHour);
        // The setter works back through the active buffs: with both buffs the reading is 2 × base
        // - 2, so writing 14 stores 8, which is what remains once the list is cleared.
        RoverStateManager.drillRatePerHour = 14;
        RoverStateManager.BuffList.Clear();
        Assert.Equal(8f, RoverStateManager.drillRatePerHour);

        RoverStateManager.BuffList.Add(new Buff { inputBandwidthMult = 1.25f });
        // The bandwidth limit is an integer, so the 1.25 multiplier loses fractions. Writing 12
        // reads back as 11, and once the buff is cleared the stored base shows as 9.
        Assert.Equal(12, RoverStateManager.inputBandwidthLimit);
        RoverStateManager.inputBandwidthLimit = 12;
        Assert.Equal(11, RoverStateManager.inputBandwidthLimit);
        RoverStateManager.BuffList.Clear();
        Assert.Equal(9, RoverStateManager.inputBandwidthLimit);
        Assert.Equal(RoverStateManager.BatteryEnergyDescriptor.VeryLow, RoverStateManager.GetBatteryEnergyDescriptor(20, 100));
        Assert.Equal(RoverStateManager.PhysicalHealthDescriptor.Excellent, RoverStateManager.GetPhysicalHealthDescriptor(80, 100));
    }

    [Fact]
    public void Battery_and_health_clamp_and_empty_ones_raise_the_critical_state_and_destroyed_interrupt_once()
    {
        new Game(5);
        // Energy is capped at 100 however large the increase.
        RoverStateManager.IncrementCurrBatteryEnergy(50);
        Assert.Equal(100f, RoverStateManager.currBatteryEnergy);
        RoverStateManager.DecrementCurrBatteryEnergy(150);
        // The second drain at zero adds no second NoBatteryBuff, so the critical state is raised
        // once.
        RoverStateManager.DecrementCurrBatteryEnergy(5);
        Assert.Equal(0f, RoverStateManager.currBatteryEnergy);
        Assert.Single(RoverStateManager.BuffList.FindAll(b => b is NoBatteryBuff));
        RoverStateManager.SetCurrBatteryEnergy(-5);
        Assert.Equal(0f, RoverStateManager.currBatteryEnergy);
        RoverStateManager.infBatt = true;
        // With infBatt set, the getter reports 999 whatever is stored.
        Assert.Equal(999f, RoverStateManager.currBatteryEnergy);

        RoverStateManager.IncrementCurrPhysicalHealth(500);
        Assert.Equal(100f, RoverStateManager.currPhysicalHealth);
        RoverStateManager.DecrementCurrPhysicalHealth(150);
        // Likewise, a second hit at zero health queues no second Rover Destroyed interrupt.
        RoverStateManager.DecrementCurrPhysicalHealth(5);
        Assert.Equal(0f, RoverStateManager.currPhysicalHealth);
        Assert.Equal(1, CommandExecutionSystem.GetInterruptCount());
        Assert.True(CommandExecutionSystem.hasInterrupt("Rover Destroyed"));
    }

    [Fact]
    public void Critical_battery_state_lifts_on_recharge_and_destroys_the_rover_when_it_runs_out()
    {
        new Game(5);
        NoBatteryBuff saved = new NoBatteryBuff();
        RoverStateManager.SetCurrBatteryEnergy(1);
        // A NoBatteryBuff that finds charge above zero on update marks itself for removal, which
        // is how recharging lifts the critical state.
        saved.onUpdate();
        Assert.True(saved.toDestroy);

        RoverStateManager.SetCurrBatteryEnergy(0);
        NoBatteryBuff critical = (NoBatteryBuff)RoverStateManager.BuffList.Find(b => b is NoBatteryBuff);
        // The critical state lasts 28 hours. 27 × 60 / 1.5 = 1080 is 27 hours and leaves the game
        // running; 2 more hours make 29, past the lifespan, and the game over screen appears.
        Assert.Equal(28, critical.lifespan);
        RoverStateManager.UpdateBuffs(27 * 60 / 1.5f);
        Assert.False(Game.Exec.GameOverScreen.activeSelf);
        RoverStateManager.UpdateBuffs(2 * 60 / 1.5f);
        Assert.True(Game.Exec.GameOverScreen.activeSelf);
    }

    [Fact]
    public void Buff_copies_are_shallow_and_buffs_expire_after_their_lifespan()
    {
        new Game(5);
        Buff template = new Buff { buffName = "Dusty", speedMultiplierMult = 0, lifespan = 2, batteryEnergyChangeOverTime = -30 };
        template.interrupts.Add(new InterruptInfliction(1, new RoverInterrupt()));
        // MakeCopy is shallow: the copy's name changes independently, but both buffs share the
        // same interrupts list, and a subclass copy keeps its own type.
        Buff copy = template.MakeCopy();
        copy.buffName = "Other";
        Assert.Equal("Dusty", template.buffName);
        Assert.Same(template.interrupts, copy.interrupts);
        Assert.IsType<NoBatteryBuff>(new NoBatteryBuff().MakeCopy());

        RoverStateManager.AddBuff(copy);
        // AddBuff turns the 0 speed multiplier into 1 and starts the remaining lifespan at the
        // full 2 hours.
        Assert.Equal(1f, copy.speedMultiplierMult);
        Assert.Equal(2f, copy.remainingLifeSpan);
        // Half the lifespan drains half the total and leaves the buff in place.
        RoverStateManager.UpdateBuffs(1 / 1.5f * 60f);
        Assert.Equal(85f, RoverStateManager.currBatteryEnergy, 2);
        Assert.True(RoverStateManager.hasBuff("Other"));
        // A further 41 brings the total to 81, just past the 80 that make 2 hours, so the buff
        // expires.
        RoverStateManager.UpdateBuffs(41);
        Assert.False(RoverStateManager.hasBuff("Other"));

        // A buff with a lifespan of 0 is gone after the first update.
        RoverStateManager.AddBuff(new Buff { buffName = "Instant", lifespan = 0 });
        RoverStateManager.UpdateBuffs();
        Assert.False(RoverStateManager.hasBuff("Instant"));
    }

    [Fact]
    public void Timestamps_add_subtract_order_by_day_then_hour_and_carry_hours_into_days()
    {
        Timestamp a = new Timestamp { day = 2, hour = 5 };
        // Subtraction borrows a day: 2 days 5 hours minus 10 hours is 1 day 19 hours. Adding 20
        // and 10 hours carries into 1 day 6 hours, and totalHours is 2 × 24 + 5 = 53.
        Timestamp diff = a - new Timestamp { hour = 10 };
        Assert.Equal((1, 19), (diff.day, diff.hour));
        Timestamp sum = new Timestamp { hour = 20 } + new Timestamp { hour = 10 };
        Assert.Equal((1, 6), (sum.day, sum.hour));
        Assert.Equal(53, a.totalHours);
        Assert.Equal("0700", new Timestamp { hour = 7 }.To24HourString());

        SortedDictionary<Timestamp, int> log = new SortedDictionary<Timestamp, int>
        {
            [new Timestamp { day = 2, hour = 1 }] = 3,
            [new Timestamp { day = 1, hour = 23 }] = 1,
            [new Timestamp { day = 2, hour = 0 }] = 2,
        };
        // Day is compared before hour, so day 1 hour 23 sorts ahead of day 2 hour 0.
        Assert.Equal(new[] { 1, 2, 3 }, log.Values);
        Assert.Equal(0, a.CompareTo(new Timestamp { day = 2, hour = 5 }));

        TimeAndHistorySystem.currentTime = new Timestamp { day = 3, hour = 22 };
        // 22 + 29 = 51 hours, which is 2 days and 3 hours, so day 3 hour 22 becomes day 5 hour 3.
        TimeAndHistorySystem.incrementTime(29);
        Assert.Equal((5, 3), (TimeAndHistorySystem.currentTime.day, TimeAndHistorySystem.currentTime.hour));
    }

    [Fact]
    public void Movement_hours_follow_distance_and_speed_and_targets_clamp_to_the_map()
    {
        new Game(5);
        Vector2Int target = new Vector2Int(3, 4);
        // At speed 1 the hours are twice the straight-line distance: (0,0) to (3,4) is 5 units, so
        // 10 hours.
        Assert.Equal(10, RoverMovementCommand.calculateHoursNeeded(Vector2Int.zero, ref target, MapData.map));
        target = new Vector2Int(20, -3);
        // The target is clamped to (11, 0) in place through ref before timing. The trip from (3,4)
        // is then √80 ≈ 8.94 units, or 17.9 hours, which truncates to 17.
        Assert.Equal(17, RoverMovementCommand.calculateHoursNeeded(new Vector2Int(3, 4), ref target, MapData.map));
        Assert.Equal(new Vector2Int(11, 0), target);
        RoverStateManager.BuffList.Add(new Buff { speedMultiplierMult = 2 });
        target = new Vector2Int(3, 4);
        // A speed multiplier of 2 halves the same trip to 5 hours.
        Assert.Equal(5, RoverMovementCommand.calculateHoursNeeded(Vector2Int.zero, ref target, MapData.map));
        RoverStateManager.BuffList.Clear();

        // Setting dir clamps it to the map in the same way and sets dest to match.
        RoverMovementCommand move = new RoverMovementCommand { dir = new Vector2Int(-1, 15) };
        Assert.Equal(new Vector2Int(0, 11), move.dir);
        Assert.Equal(new Vector2(0, 11), move.dest);
    }

    [Fact]
    public void Interrupt_multipliers_default_to_one_changes_truncate_and_the_end_reports_the_cause()
    {
        new Game(5);
        RoverInterrupt blocked = new RoverInterrupt
        {
            batteryEnergyMult = 0,
            physicalHealthMult = -2,
            batteryEnergyChange = -2,
            interruptType = InterruptType.Blocked,
            hoursWasted = 2,
            interruptedCommand = new RoverMovementCommand(),
        };
        blocked.initInterrupt();
        // initInterrupt replaces the 0 and negative multipliers with 1.
        Assert.Equal(1f, blocked.batteryEnergyMult);
        Assert.Equal(1f, blocked.physicalHealthMult);
        // Changes are applied and then truncated: 7.9 - 2 = 5.9 gives 5, and 5.5 gives 5.
        Assert.Equal(5f, blocked.modifiedBatteryEnergy(7.9f));
        Assert.Equal(5f, blocked.modifiedPhysicalHealth(5.5f));

        int frames = 0;
        while (!blocked.ExecuteLoop()) frames++;
        // At least four hours of loop time at 1.5 hours a second.
        Assert.InRange(frames, 159, 161);
        RoverEventResult result = blocked.ExecuteLoopEnd();
        Assert.Equal(RoverEventMsgType.Movement, result.evtMsg.EventType);
        Assert.Equal("Blocked by Obstruction", result.evtMsg.parameters["InterruptType"]);
        // Both entries are matched exactly, including their different capitalisation of By.
        Assert.Equal("Blocked By Obstruction", result.evtMsg.parameters["Reason"]);
        Assert.False(Game.Exec.GameOverScreen.activeSelf);

        // A Destroyed interrupt brings up the game over screen when it ends, even with no
        // interrupted command set.
        new RoverInterrupt { interruptType = InterruptType.Destroyed }.ExecuteLoopEnd();
        Assert.True(Game.Exec.GameOverScreen.activeSelf);
    }

    [Fact]
    public void Hibernation_is_bounded_to_a_day_and_sets_the_hours_taken()
    {
        // time is clamped to 0 to 24 hours and hoursTaken follows it, so 30 becomes 24 and -3
        // becomes 0.
        RoverHibernateCommand rest = new RoverHibernateCommand { time = 30 };
        Assert.Equal(24, rest.time);
        Assert.Equal(24, rest.hoursTaken);
        rest.time = -3;
        Assert.Equal(0, rest.hoursTaken);
    }
}
