using System.Globalization;

namespace Game.Tests
{
    public class DrivingTests
    {
        [Fact]
        public void PedalsGearTapsAndTheLeverDriveTheCarBothWays()
        {
            using PlayerRun player = new PlayerRun();
            Career.PrepareDriver(player, 10);
            string output = Career.DriveLevelOne(player, "show GameDialog/TipsPart",
                "click " + Career.GearR, "down " + Career.Gas, "wait 1", "pos Car(Clone)", "pos InteriorDashboard/MPHPointer",
                "up " + Career.Gas, "down " + Career.Brake, "wait 1", "pos Car(Clone)", "pos InteriorDashboard/MPHPointer", "wait 1", "pos Car(Clone)", "up " + Career.Brake,
                "click " + Career.GearD, "wait 1", "pos Car(Clone)", "drag ControlGear/Gear 0 80", "wait 2", "pos Car(Clone)");
            float[] z = Career.Z(output, "Car(Clone)");
            string[] needle = output.Split('\n').Where(line => line.StartsWith("InteriorDashboard/MPHPointer")).Select(line => line.TrimEnd().Split(' ').Last()).ToArray();

            // No tip shows while nothing has happened.
            Assert.DoesNotContain("TipsPart", output);
            // R and the gas pedal back the car away from its spot; the speed needle turns clockwise.
            Assert.True(z[0] < -0.2f, output);
            Assert.True(float.Parse(needle[0], CultureInfo.InvariantCulture) > 300, output);
            // The brake holds it still and the needle drops back to 0.
            Assert.Equal(z[1], z[2]);
            Assert.Equal("0.0", needle[1]);
            // D creeps forward at idle; the lever dragged from D up past N to R backs it away.
            Assert.True(z[3] > z[2], output);
            Assert.True(z[4] < z[3] - 0.2f, output);
        }

        [Fact]
        public void LeverDraggedFromDToNLetsTheCarRollOnAndTheBrakeHoldsItThere()
        {
            using PlayerRun player = new PlayerRun();
            Career.PrepareDriver(player, 10);
            string output = Career.DriveLevelOne(player, "click " + Career.GearD, "down " + Career.Gas, "wait 1", "up " + Career.Gas,
                "drag ControlGear/Gear 0 40", "pos ControlGear/Gear", "wait 0.5", "pos Car(Clone)", "wait 0.5", "pos Car(Clone)",
                "down " + Career.Brake, "wait 0.5", "pos Car(Clone)", "wait 0.5", "pos Car(Clone)");
            float[] z = Career.Z(output, "Car(Clone)");

            // The handle rests on N, and passing the gap on its way there put the car in no P: it rolls on.
            Assert.StartsWith("ControlGear/Gear: pos 0.00 -20.00", output);
            Assert.True(z[1] > z[0] + 0.2f, output);
            // The brake works in N too.
            Assert.Equal(z[2], z[3]);
        }

        [Fact]
        public void SteeringWheelTurnsTheCar()
        {
            using PlayerRun player = new PlayerRun();
            Career.PrepareDriver(player, 10);
            string output = Career.DriveLevelOne(player, "click " + Career.GearD, "down " + Career.Gas,
                "drag ControlSteeringWheel/ImgSteering -200 200 200 0", "wait 1", "pos Car(Clone)");

            // Turned to the left while driving: the heading is no longer straight ahead.
            Assert.DoesNotContain("Car(Clone): pos 0.00 0.00", output);
            Assert.DoesNotMatch(@"Car\(Clone\): pos .* rot 0\.0 0\.0 0\.0", output);
        }

        [Fact]
        public void CameraButtonSwitchesToTheCockpitForTheRestOfTheSession()
        {
            using PlayerRun player = new PlayerRun();
            Career.PrepareDriver(player, 10);
            string output = Career.DriveLevelOne(player, new[] {
                "pos Car(Clone)/BackMirrorCam", "click ButtonPart/BtnCamera", "pos Car(Clone)/BackMirrorCam", "pos InteriorBottom/A-pillarL" }.Then(Career.Quit).Then(
                "click ObtainCarPart/BtnPlay", "wait 5", "pos Car(Clone)/BackMirrorCam", "click ButtonPart/BtnCamera", "pos Car(Clone)/BackMirrorCam"));
            string second = Career.DriveLevelOne(player, "pos Car(Clone)/BackMirrorCam");

            // Third person first; the cockpit turns the rear-view mirrors on and shows the right
            // A-pillar only (the cab is on the right by default, as the options show it).
            Assert.Equal(new[] {
                "error: no active object Car(Clone)/BackMirrorCam",
                "Car(Clone)/BackMirrorCam:", "error: no active object InteriorBottom/A-pillarL",
                "Car(Clone)/BackMirrorCam:", "error: no active object Car(Clone)/BackMirrorCam" },
                output.TrimEnd().Split('\n').Select(line => line.Split(" pos ")[0].TrimEnd()));
            // The view is kept for the next level but not saved: a new run starts in third person.
            Assert.StartsWith("error: no active object Car(Clone)/BackMirrorCam", second);
        }

        [Fact]
        public void PinchZoomsTheChaseCameraOutAndInWithinItsLimits()
        {
            using PlayerRun player = new PlayerRun();
            Career.PrepareDriver(player, 10);
            string output = Career.DriveLevelOne(player, "pos Car(Clone)",
                "pinch GameDialog/TouchArea -600", "pos VehicleTPCamera(Clone)", "pinch GameDialog/TouchArea 600", "pos VehicleTPCamera(Clone)");
            float[][] at = output.Split('\n').Where(line => line.Contains(": pos ")).Select(line => line.Split(' ').Skip(2).Take(3).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray()).ToArray();
            float[] distance = at.Skip(1).Select(p => MathF.Sqrt(p.Zip(at[0], (a, b) => (a - b) * (a - b)).Sum())).ToArray();

            // Fingers together back it off to its farthest, 10 m from the car; apart bring it to its
            // nearest, 5 m (about: the last step is cut by a share of its length).
            Assert.InRange(distance[0], 9.9f, 10.1f);
            Assert.InRange(distance[1], 4.8f, 5.1f);
        }

        [Fact]
        public void LeavingTheBayUndoesReadyAndParkOutsideItCompletesNothing()
        {
            using PlayerRun player = new PlayerRun();
            Career.PrepareDriver(player, 10);
            string output = Career.DriveLevelOne(player, Career.IntoTheBay.Then(
                "pos TaskParking(Clone)/TaskParkingCurrent", "pos PointingGuideGear/ArrowBrake",
                "click " + Career.GearR, "down " + Career.Gas, "wait 2", "up " + Career.Gas, "click " + Career.GearP, "wait 3",
                "pos TaskParking(Clone)/TaskParkingCurrent", "pos PointingGuideGear/ArrowBrake", "show SuccessWindowDialog"));

            // All four wheels in: the bay reads ready and level 1 points at the brake.
            Assert.Contains("error: no active object TaskParking(Clone)/TaskParkingCurrent\nPointingGuideGear/ArrowBrake: pos", output);
            // Backed out and put in P: the bay is the current target again and nothing completes.
            Assert.Contains("TaskParking(Clone)/TaskParkingCurrent: pos 0.00 0.00 6.00", output);
            Assert.EndsWith("error: no active object PointingGuideGear/ArrowBrake\nerror: no active object SuccessWindowDialog", output.TrimEnd());
        }
    }
}
