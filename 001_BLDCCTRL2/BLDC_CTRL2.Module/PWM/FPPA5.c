#include	"Profile.h"
#include	"FPPA5.h"

//FPPA5：输入PWM占空比侦测与软件FG计算
uint16_t	PLSC_Duty;
bit			PLSC_Get_Bit;
uint16_t	HighCnt, LowCnt;
uint16_t	FG_CN_SPD;
bit			GetSWFGCycleBit;

void	FPPA5 (void)
{
	$ PLSC_PIN in;
	while (1)
	{
		HighCnt = 0;
		LowCnt = 0;
		while (PLSC_PIN)	HighCnt++;
		while (!PLSC_PIN)	LowCnt++;
		//占空比 = High / (High + Low)，按解析度换算
		Data = HighCnt * RESOLUTION;
		Div_P = HighCnt + LowCnt;
		DIV_24_BY_8();
		PLSC_Duty = Data_w0;
		PLSC_Get_Bit = 1;
{FgConfig}
	}
}
