#include	"Profile.h"
#include	"FPPA5.h"
#include	"SensorlessMarco.srt"
#include	"FAN_Test.c"

uint16_t	SB_RPM_Set;
bit			OverVoltBit, UnderVoltBit, OCSubDutyBit, OverTempBit;	//保护开关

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
		//短按：每按一次换一档，最后一档后停止
		if (GetKeyBit)
		{
			if (KeyLessBit)
			{
{KeyConfig}
			}
		}

		//停止时休眠，按键唤醒
		if (!StartBLDCBit && !GetKeyBit)
		{
			padier	=	WakeReg;
			stopsys;
			padier	=	WorkReg;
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
