#include	"Profile.h"
#include	"FPPA5.h"
#include	"SensorlessMarco.srt"
#include	"FAN_Test.c"

uint16_t	SB_RPM_Set;
bit			OverVoltBit, UnderVoltBit, OCSubDutyBit, OverTempBit;	//保护开关

//输入曲线
{CurveConfig}

//依输入电压查曲线，低于第一点则停止
void	Curve_Lookup (void)
{
	byte	i = 1;
	if (ADC_In < PWM_in_curve[0])
	{
		StartBLDCBit = 0;
		SB_RPM_Set = 0;
		return;
	}
	while (i < CURVELENGTHDEF && ADC_In >= PWM_in_curve[i])	i++;
	StartBLDCBit = 1;
	SB_RPM_Set = PWM_out_curve[i - 1];
}

void	FPPA0 (void)
{
	.ADJUST_IC	SYSCLK=IHRC/(16/SYS_FREQ), IHRC=16MHz, VDD=5V;
	IO_Init();
	PWM_Init();
{PrtFlagConfig}
#if	FAN_TEST_ENABLE == _ENABLE
	FAN_Test();
#endif
	fppen	=	0xFF;		//启动全部FPPA

	while (1)
	{
		.wdreset;
{AdcConfig}
		if (ADC_Get_Bit)
		{
			ADC_Get_Bit = 0;
			Curve_Lookup();
		}

		//输出逐步逼近目标
		if (SB_rpm < SB_RPM_Set)		SB_rpm++;
		else if (SB_rpm > SB_RPM_Set)	SB_rpm--;
		.delay	SYS_FREQ * 1000;		//1ms
	}
}

{UartConfig}

//FPPA7：软件FG输出
void	FPPA7 (void)
{
{FgConfig}
}

void	Interrupt (void)
{
	pushaf;
	intrq	=	0;
	popaf;
}
