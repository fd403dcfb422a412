#ifndef _FPPA5_H
#define _FPPA5_H

void	FPPA5 (void);
//PWM输入：PLSC_Duty为输入占空比(对应解析度)
extern	uint16_t	PLSC_Duty;
extern	bit			PLSC_Get_Bit;

//软件FG
extern	uint16_t	FG_CN_SPD;
extern	bit			GetSWFGCycleBit;

#endif
