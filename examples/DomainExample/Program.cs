/*
 * Each rule is called once with fixed inputs and its result printed. A null from
 * WorkerPinPolicy.Validate prints "허용", and the padded code " ncb001 " goes to both Normalize and
 * IsValid unchanged.
 */
using ControlCenter.Domain;
using ControlCenter.Domain.Entities;

// 도메인 규칙 몇 가지를 불러 결과를 출력한다.
var vpd = VaporPressureDeficit.FromAir(26, 50);
Console.WriteLine($"VPD(26 °C, 50 %) = {vpd} {EnvironmentMetrics.Unit(EnvironmentMetrics.Vpd)}");
Console.WriteLine($"판정(습도 85, 목표 40~70) = {EnvironmentJudgement.Evaluate(85, 40, 70)}");
Console.WriteLine($"회사 코드 \" ncb001 \" → {OrganizationCodePolicy.Normalize(" ncb001 ")}, 유효: {OrganizationCodePolicy.IsValid(" ncb001 ")}");
Console.WriteLine($"PIN 1234 → {WorkerPinPolicy.Validate("1234") ?? "허용"}");
Console.WriteLine($"{KoreanParticle.Direction("서울")}, {KoreanParticle.Direction("공장")}, {KoreanParticle.Direction("7")} 이동");
var scale = FloorPlanScale.FromDraggedSegment(0.5, 0.1, 5000, 0.6);
Console.WriteLine($"도면 축척: {scale.WidthMm} × {scale.HeightMm} mm");
