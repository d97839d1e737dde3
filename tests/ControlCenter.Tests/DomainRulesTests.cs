/*
 * Pins down pure domain rules that need no server: environment readings judged against optional
 * bands, metric display metadata, vapor pressure deficit, floor-plan scale, Korean particle
 * choice, PIN and organization-code policies, plan pricing, and inventory vocabularies with their
 * sign rules. Each theory feeds edge inputs straight into static helpers and compares the exact
 * result. A change to a rule's order, rounding or fallback therefore shows up here.
 */
using ControlCenter.Domain;
using ControlCenter.Domain.Entities;

namespace ControlCenter.Tests;

public class EnvironmentRulesTests
{
    /// <summary>
    /// A missing min or max is simply not checked, and both ends are inclusive. Against 20–30, the
    /// values 20 and 30 are Normal, while 19 against a min of 20 is Low.
    /// </summary>
    [Theory]
    [InlineData(null, null, null, EnvironmentJudgement.NoValue)]   // 값없음이 목표없음보다 먼저
    [InlineData(25.0, null, null, EnvironmentJudgement.NoTarget)]
    [InlineData(25.0, 20.0, null, EnvironmentJudgement.Normal)]    // 한쪽 밴드
    [InlineData(19.0, 20.0, null, EnvironmentJudgement.Low)]
    [InlineData(31.0, null, 30.0, EnvironmentJudgement.High)]
    [InlineData(20.0, 20.0, 30.0, EnvironmentJudgement.Normal)]    // 경계값
    [InlineData(30.0, 20.0, 30.0, EnvironmentJudgement.Normal)]
    public void Evaluate_AppliesOnlyTheBandsThatExist(double? value, double? min, double? max, string expected)
    {
        var status = EnvironmentJudgement.Evaluate(value, min, max);

        Assert.Equal(expected, status);
        // IsOutOfRange holds for High and Low only. NoValue and NoTarget do not count as out of
        // range.
        Assert.Equal(expected is EnvironmentJudgement.High or EnvironmentJudgement.Low,
            EnvironmentJudgement.IsOutOfRange(status));
    }

    /// <summary>
    /// An unknown metric still gets an empty unit and one decimal. pH also has no unit, CO₂ shows
    /// whole numbers and VPD shows two decimals.
    /// </summary>
    [Theory]
    [InlineData("co2", "CO₂", "ppm", 0)]
    [InlineData("vpd", "VPD", "kPa", 2)]
    [InlineData("ph", "pH", "", 1)]
    [InlineData("temperature", "온도", "°C", 1)]
    [InlineData("lux", "lux", "", 1)]    // 알 수 없는 지표는 자기 키
    public void Metrics_GiveLabelUnitAndDecimals(string metric, string label, string unit, int decimals)
    {
        Assert.Equal(label, EnvironmentMetrics.Label(metric));
        Assert.Equal(unit, EnvironmentMetrics.Unit(metric));
        Assert.Equal(decimals, EnvironmentMetrics.Decimals(metric));
    }

    [Fact]
    public void Metrics_MatchCaseSensitively()
    {
        // Matching is exact. The uppercase spelling fails, and lux fails too, even though it gets
        // display fallbacks.
        Assert.True(EnvironmentMetrics.IsValid("co2"));
        Assert.False(EnvironmentMetrics.IsValid("CO2"));
        Assert.False(EnvironmentMetrics.IsValid("lux"));
    }

    /// <summary>
    /// At 26 °C and 50 % humidity the result rounds to 1.68 kPa, and at 100 % it is 0. NaN, 81 °C
    /// and 101 % give null instead of a number.
    /// </summary>
    [Theory]
    [InlineData(26, 50, 1.68)]
    [InlineData(26, 100, 0.0)]
    [InlineData(double.NaN, 50, null)]
    [InlineData(81, 50, null)]
    [InlineData(26, 101, null)]
    public void VaporPressureDeficit_RoundsOrRejects(double temperature, double humidity, double? expected)
    {
        Assert.Equal(expected, VaporPressureDeficit.FromAir(temperature, humidity));
    }
}

public class FloorPlanScaleTests
{
    [Fact]
    public void HorizontalSegment_SetsWidthAndAspectGivesHeight()
    {
        // For a horizontal drag, width = 5000 / 0.5 = 10000, and height = 10000 × 0.6 = 6000.
        var result = FloorPlanScale.FromDraggedSegment(0.5, 0.1, 5000, 0.6);

        Assert.Equal((true, 10000, 6000, true), (result.Success, result.WidthMm, result.HeightMm, result.Horizontal));
    }

    [Fact]
    public void VerticalSegment_SetsHeightAndDividesByAspect()
    {
        // For a vertical drag, height = 5000 / 0.5 = 10000, and width = 10000 / 0.6 ≈ 16666.7,
        // which rounds to 16667.
        var result = FloorPlanScale.FromDraggedSegment(0.1, 0.5, 5000, 0.6);

        Assert.Equal((true, 16667, 10000, false), (result.Success, result.WidthMm, result.HeightMm, result.Horizontal));
    }

    [Fact]
    public void Tie_CountsAsHorizontal()
    {
        Assert.True(FloorPlanScale.FromDraggedSegment(0.3, 0.3, 3000, 1).Horizontal);
    }

    /// <summary>
    /// Each case yields Success false, an error naming the problem, and both sizes zeroed. The
    /// cases are a zero real length, a zero aspect, a drag too short to measure, and a real length
    /// too small to give a scale.
    /// </summary>
    [Theory]
    [InlineData(0.5, 0.1, 0, 0.6, "실제 길이")]
    [InlineData(0.5, 0.1, 5000, 0, "도면 크기")]
    [InlineData(0.01, 0.015, 5000, 0.6, "너무 짧습니다")]
    [InlineData(0.5, 0.1, 0.01, 0.6, "축척을 계산하지 못했습니다")]
    public void BadInput_FailsWithZeroSizes(double dx, double dy, double lengthMm, double aspect, string message)
    {
        var result = FloorPlanScale.FromDraggedSegment(dx, dy, lengthMm, aspect);

        Assert.False(result.Success);
        Assert.Contains(message, result.Error);
        Assert.Equal((0, 0), (result.WidthMm, result.HeightMm));
    }

    /// <summary>
    /// Either axis below 1000 mm fails, so 999 by 5000 and 5000 by 999 are rejected, while 1000 by
    /// 1000 passes at the limit.
    /// </summary>
    [Theory]
    [InlineData(1000, 1000, true)]
    [InlineData(999, 5000, false)]
    [InlineData(5000, 999, false)]
    [InlineData(null, 0, true)]    // 확정되지 않은 축은 보지 않는다
    public void IsPlausible_RejectsAnAxisUnderOneMetre(int? width, int? height, bool expected)
    {
        Assert.Equal(expected, FloorPlanScale.IsPlausible(width, height));
    }

    /// <summary>
    /// Metres are multiplied by 1000 and centimetres by 10. Any other unit, such as ft, returns the
    /// value unchanged.
    /// </summary>
    [Theory]
    [InlineData(2.5, "m", 2500)]
    [InlineData(12, "cm", 120)]
    [InlineData(300, "ft", 300)]
    public void ToMillimeters_TreatsUnknownUnitsAsMillimetres(double value, string unit, double expected)
    {
        Assert.Equal(expected, FloorPlanScale.ToMillimeters(value, unit));
    }
}

public class KoreanParticleTests
{
    /// <summary>
    /// A final consonant selects 은/이/을/과 and its absence selects 는/가/를/와. The digit 3 takes the
    /// consonant forms, while Latin text and the empty string take the vowel forms.
    /// </summary>
    [Theory]
    [InlineData("공장", "공장은", "공장이", "공장을", "공장과")]
    [InlineData("바다", "바다는", "바다가", "바다를", "바다와")]
    [InlineData("3", "3은", "3이", "3을", "3과")]
    [InlineData("Zone", "Zone는", "Zone가", "Zone를", "Zone와")]
    [InlineData("\"공장\".", "\"공장\".은", "\"공장\".이", "\"공장\".을", "\"공장\".과")]    // 표식은 건너뛴다
    [InlineData("", "는", "가", "를", "와")]
    public void Particles_FollowTheFinalConsonant(string word, string topic, string subject, string obj, string with)
    {
        Assert.Equal(new[] { topic, subject, obj, with },
            new[] { KoreanParticle.Topic(word), KoreanParticle.Subject(word), KoreanParticle.Object(word), KoreanParticle.With(word) });
    }

    /// <summary>
    /// 로 follows a ㄹ final or no final consonant, and 으로 follows any other final. Among digits, 1,
    /// 7 and 8 take 로 like 서울, 2 takes 로, and 3 takes 으로. Brackets are looked past.
    /// </summary>
    [Theory]
    [InlineData("서울", "서울로")]    // ㄹ 받침
    [InlineData("공장", "공장으로")]
    [InlineData("바다", "바다로")]
    [InlineData("1", "1로")]
    [InlineData("7", "7로")]
    [InlineData("8", "8로")]
    [InlineData("3", "3으로")]
    [InlineData("2", "2로")]
    [InlineData("(공장)", "(공장)으로")]
    [InlineData("", "로")]
    public void Direction_TakesRoAfterRieulOrNoFinal(string word, string expected)
    {
        Assert.Equal(expected, KoreanParticle.Direction(word));
    }
}

public class AccountPolicyTests
{
    /// <summary>
    /// Rules are checked in order and the first failure is returned: blank, then not four plain
    /// digits (full-width digits fail), then one repeated digit, then an ascending or descending
    /// run. A PIN that passes every rule gives null.
    /// </summary>
    [Theory]
    [InlineData(" ", "PIN을 입력하세요.")]
    [InlineData("123", "PIN은 숫자 4자리여야 합니다.")]
    [InlineData("１２３５", "PIN은 숫자 4자리여야 합니다.")]
    [InlineData("0000", "같은 숫자만 쓴 PIN은 사용할 수 없습니다(예: 0000).")]
    [InlineData("1234", "연속된 숫자는 사용할 수 없습니다(예: 1234, 4321).")]
    [InlineData("4321", "연속된 숫자는 사용할 수 없습니다(예: 1234, 4321).")]
    [InlineData("1235", null)]
    public void WorkerPin_GivesTheFirstBrokenRule(string pin, string? message)
    {
        Assert.Equal(message, WorkerPinPolicy.Validate(pin));
    }

    /// <summary>
    /// The code is trimmed and uppercased before it is checked, so a padded lowercase code passes.
    /// A seven-character code fails, and so does one with only two letters.
    /// </summary>
    [Theory]
    [InlineData(" ncb001 ", true)]
    [InlineData("NCB0012", false)]
    [InlineData("NC0012", false)]
    [InlineData("", false)]
    public void OrganizationCode_IsValidatedAfterNormalizing(string code, bool expected)
    {
        Assert.Equal(expected, OrganizationCodePolicy.IsValid(code));
    }

    [Fact]
    public void OrganizationCode_NormalizeTrimsAndUppercases()
    {
        Assert.Equal("NCB001", OrganizationCodePolicy.Normalize(" ncb001 "));
        // Null normalizes to the empty string instead of throwing.
        Assert.Equal("", OrganizationCodePolicy.Normalize(null!));
    }

    /// <summary>
    /// Plan names match with case, so "basic" is not valid, yet PriceFor still charges 9900 for it.
    /// </summary>
    [Theory]
    [InlineData("Pro", true, 19900)]
    [InlineData("basic", false, 9900)]
    public void SubscriptionPlans_PriceUnknownPlansAsBasic(string plan, bool valid, int price)
    {
        Assert.Equal((valid, price), (SubscriptionPlans.IsValid(plan), SubscriptionPlans.PriceFor(plan)));
    }
}

public class InventoryRulesTests
{
    /// <summary>
    /// Adjust and Split carry no sign rule, so all three checks are false for them.
    /// </summary>
    [Theory]
    [InlineData(InventoryTransactionTypes.Sow, -1)]
    [InlineData(InventoryTransactionTypes.Loss, -1)]
    [InlineData(InventoryTransactionTypes.Ship, -1)]
    [InlineData(InventoryTransactionTypes.Dispose, -1)]
    [InlineData(InventoryTransactionTypes.Receive, 1)]
    [InlineData(InventoryTransactionTypes.Harvest, 1)]
    [InlineData(InventoryTransactionTypes.Move, 0)]
    [InlineData(InventoryTransactionTypes.Adjust, null)]
    [InlineData(InventoryTransactionTypes.Split, null)]
    public void TransactionTypes_HaveTheirSignRules(string type, int? sign)
    {
        Assert.True(InventoryTransactionTypes.IsValid(type));
        Assert.Equal(sign == -1, InventoryTransactionTypes.MustBeNegative(type));
        Assert.Equal(sign == 1, InventoryTransactionTypes.MustBePositive(type));
        Assert.Equal(sign == 0, InventoryTransactionTypes.MustBeZero(type));
    }

    [Fact]
    public void Vocabularies_RejectNullAndUnknownValues()
    {
        // Membership uses exact string equality, so null and values with a leading or trailing
        // space are rejected.
        Assert.False(InventoryTransactionTypes.IsValid(null!));
        Assert.False(InventoryLotForms.IsValid(null!));
        Assert.False(CultivationStages.IsValid(null!));
        Assert.False(CultivationStages.IsValid(" 입고"));
        Assert.False(InventoryTransactionTypes.IsValid("입고 "));
    }

    /// <summary>
    /// Plant-like forms default to a count unit, and harvested or processed material defaults to
    /// grams.
    /// </summary>
    [Theory]
    [InlineData(InventoryLotForms.Seed, "주")]
    [InlineData(InventoryLotForms.Seedling, "주")]
    [InlineData(InventoryLotForms.MotherPlant, "주")]
    [InlineData(InventoryLotForms.Plant, "주")]
    [InlineData(InventoryLotForms.HarvestedWet, "g")]
    [InlineData(InventoryLotForms.Dried, "g")]
    [InlineData(InventoryLotForms.Processed, "g")]
    public void LotForms_HaveDefaultUnits(string form, string unit)
    {
        Assert.True(InventoryLotForms.IsValid(form));
        Assert.Equal(unit, InventoryLotForms.DefaultUnit(form));
    }

    [Fact]
    public void Stages_OnlyShippedAndDisposedAreTerminal()
    {
        // Filtering All keeps the stage order, so the result must be exactly Shipped followed by
        // Disposed.
        Assert.Equal(new[] { CultivationStages.Shipped, CultivationStages.Disposed },
            CultivationStages.All.Where(CultivationStages.IsTerminal));
    }

    [Fact]
    public void InventoryCheck_DiscrepancyIsActualLessExpected()
    {
        // Discrepancy is actual minus expected: 9.5 − 10 = −0.5, which is negative when stock is
        // short.
        Assert.Equal(-0.5, new InventoryCheck { ExpectedWeight = 10, ActualWeight = 9.5 }.Discrepancy);
    }
}
